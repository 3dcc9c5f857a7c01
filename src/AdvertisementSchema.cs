/*
 * A protobuf-net message that records claims on one advertisement placement: the placement string,
 * how many times it was claimed, and the last claim time kept as text.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace GalriVo.Inverse
{
	[Serializable, ProtoContract(Name=@"AdvertisementSchema")]
  public partial class AdvertisementSchema : IExtensible
  {
  	public AdvertisementSchema() {}
  	
	private string _PlacementID = string.Empty;
    [ProtoMember(1, IsRequired = false, Name=@"PlacementID", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string PlacementID
    {
      get { return _PlacementID; }
      set { _PlacementID = value; }
    }  	
	
    /// <summary>
    /// A count encoded as a varint under tag 2. A value of zero is left out when writing and reads
    /// back as 0.
    /// </summary>
    private int _ClaimedTimes;
    [ProtoMember(2, IsRequired = false, Name=@"ClaimedTimes", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int ClaimedTimes
    {
      get { return _ClaimedTimes; }
      set { _ClaimedTimes = value; }
    }
    /// <summary>
    /// The time travels as an unparsed string, so any formatting or parsing of it happens outside
    /// this class. An empty value is not written.
    /// </summary>
    private string _LastClaimingTime = string.Empty;
    [ProtoMember(3, IsRequired = false, Name=@"LastClaimingTime", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string LastClaimingTime
    {
      get { return _LastClaimingTime; }
      set { _LastClaimingTime = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
