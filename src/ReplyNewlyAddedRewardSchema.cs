/*
 * A protobuf-net message about rewards. It carries the ID of the request it refers to, a free-form
 * custom data string and a list of RewardSchema entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GalriVo.Inverse
{
  [Serializable, ProtoContract(Name=@"ReplyNewlyAddedRewardSchema")]
  public partial class ReplyNewlyAddedRewardSchema : IExtensible
  {
  	public ReplyNewlyAddedRewardSchema() {}
  	
    /// <summary>
    /// The unsigned 64-bit ID uses tag 1 with varint encoding, so values up to ulong's maximum take
    /// at most ten bytes.
    /// </summary>
    private ulong _FromRequestID;
    [ProtoMember(1, IsRequired = false, Name=@"FromRequestID", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(float))]
    public ulong FromRequestID
    {
      get { return _FromRequestID; }
      set { _FromRequestID = value; }
    }
    private string _CustomData = string.Empty;
    [ProtoMember(2, IsRequired = false, Name=@"CustomData", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string CustomData
    {
      get { return _CustomData; }
      set { _CustomData = value; }
    }
    /// <summary>
    /// Reward entries are appended during reading, and an empty list adds nothing to the output.
    /// </summary>
    private readonly List<RewardSchema> _RewardList = new List<RewardSchema>();
    [ProtoMember(3, Name=@"RewardList", DataFormat = DataFormat.Default)]
    public List<RewardSchema> RewardList
    {
      get { return _RewardList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
