/*
 * Describes an image entry as a protobuf-net message: a required baseContent plus a list of
 * strings. Tags the contract does not know are kept in extensionObject so they survive
 * re-serialization.
 */
using UnityEngine;
using System;
using ProtoBuf;
using System.Collections.Generic;
using GalriVo.IO;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ImageContent")]
    public class ImageContent : global::ProtoBuf.IExtensible
    {

	    public ImageContent() 
	    {}

	    private BaseContent _baseContent;
	    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
	    public BaseContent baseContent
	    {
		    get { return _baseContent; }
		    set { _baseContent = value; }
	    }
	    /// <summary>
	    /// The list is read-only and filled in place on load. Each string is written as its own
	    /// tagged entry in list order, and an empty list writes nothing.
	    /// </summary>
	    private readonly global::System.Collections.Generic.List<string> _parameters = new global::System.Collections.Generic.List<string>();
	    [global::ProtoBuf.ProtoMember(2, Name=@"parameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
	    public global::System.Collections.Generic.List<string> parameters
	    {
		    get { return _parameters; }
	    }

	    private global::ProtoBuf.IExtension extensionObject;
	    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
	    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
