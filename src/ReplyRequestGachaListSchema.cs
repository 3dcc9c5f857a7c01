/*
 * A protobuf-net reply holding GachaSchema entries under tag 1. The list is created up front, is
 * never null and is filled by appending during reading.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace GalriVo.Inverse
{
	[Serializable, ProtoContract (Name = @"ReplyRequestGachaListSchema")]
	public partial class ReplyRequestGachaListSchema : IExtensible
  {
		public ReplyRequestGachaListSchema() {}
			
    private readonly List<GachaSchema> _GachaList = new List<GachaSchema> ();
    [ProtoMember(1, Name = @"GachaList", DataFormat = DataFormat.Default)]
    public List<GachaSchema> GachaList
    {
      get { return _GachaList; }
    }
	
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
