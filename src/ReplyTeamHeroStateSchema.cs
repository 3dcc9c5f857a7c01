/*
 * A protobuf-net reply carrying a list of HeroStateSchema entries under tag 1. Because the list
 * has no setter, deserialization adds entries to the existing list rather than replacing it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace GalriVo.Inverse
{
  [Serializable, ProtoContract(Name=@"ReplyTeamHeroStateSchema")]
  public partial class ReplyTeamHeroStateSchema : IExtensible
  {
		public ReplyTeamHeroStateSchema() {}
			
    private readonly List<HeroStateSchema> _HeroStateList = new List<HeroStateSchema>();
    [ProtoMember(1, Name=@"HeroStateList", DataFormat = DataFormat.Default)]
    public List<HeroStateSchema> HeroStateList
    {
      get { return _HeroStateList; }
    }
		
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);				
  }
}
