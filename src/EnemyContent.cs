/*
 * Describes one enemy as a protobuf-net message: a required baseContent, integer stats, a spineID
 * and three lists of nested EnemySkill messages, each skill holding timing floats, animation flags
 * and animation names. protobuf-net builds an instance with the parameterless constructor, so the
 * field initializers set every default. It then overwrites only the fields present in the stream,
 * which means each initializer is also the value an absent field loads as. Tags the contract does
 * not know are kept in extensionObject through IExtensible, so they are written back out on
 * re-serialization.
 */
using UnityEngine;
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.IO;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Each member is identified on the wire by its tag number, not by its property name or where
    /// it is declared. Renaming a property keeps stored data readable, but changing or reusing a
    /// tag number sends old values into the wrong member.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"EnemyContent")]
    public class EnemyContent : global::ProtoBuf.IExtensible
    {
	
	    public EnemyContent() 
	    {}
	
	    private BaseContent _baseContent;
	    /// <summary>
	    /// IsRequired = true makes the serializer write this member on every save with no default
	    /// check; every other scalar here is skipped when it equals its DefaultValue.
	    /// </summary>
	    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
	    public BaseContent baseContent
	    {
		    get { return _baseContent; }
		    set { _baseContent = value; }
	    }
	    /// <summary>
	    /// The initializer must match DefaultValue(100). A value of 100 is not written, and on load
	    /// the missing field keeps whatever the initializer set. If the initializer became 50 while
	    /// the attribute stayed 100, a saved hp of 100 would load back as 50.
	    /// </summary>
	    private int _hp = (int)100;
	    /// <summary>
	    /// TwosComplement stores the int as a plain varint, so small positive values take one or
	    /// two bytes and any negative value takes ten.
	    /// </summary>
	    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int hp
	    {
		    get { return _hp; }
		    set { _hp = value; }
	    }
	    private int _atk = (int)100;
	    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"atk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int atk
	    {
		    get { return _atk; }
		    set { _atk = value; }
	    }
	    private int _skillPoint = (int)100;
	    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"skillPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int skillPoint
	    {
		    get { return _skillPoint; }
		    set { _skillPoint = value; }
	    }
	    /// <summary>
	    /// The list is getter-only and readonly, so it is never null. The deserializer appends
	    /// items to this existing instance, and an empty list writes nothing at all.
	    /// </summary>
	    private readonly global::System.Collections.Generic.List<EnemySkill> _normalAttack = new global::System.Collections.Generic.List<EnemySkill>();
	    [global::ProtoBuf.ProtoMember(5, Name=@"normalAttack", DataFormat = global::ProtoBuf.DataFormat.Default)]
	    public global::System.Collections.Generic.List<EnemySkill> normalAttack
	    {
		    get { return _normalAttack; }
	    }
	  
	    private readonly global::System.Collections.Generic.List<EnemySkill> _specialAttack = new global::System.Collections.Generic.List<EnemySkill>();
	    [global::ProtoBuf.ProtoMember(6, Name=@"specialAttack", DataFormat = global::ProtoBuf.DataFormat.Default)]
	    public global::System.Collections.Generic.List<EnemySkill> specialAttack
	    {
		    get { return _specialAttack; }
	    }
	  
	    private int _spineID = (int)0;
	    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"spineID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int spineID
	    {
		    get { return _spineID; }
		    set { _spineID = value; }
	    }
	    private readonly global::System.Collections.Generic.List<EnemySkill> _deadAttack = new global::System.Collections.Generic.List<EnemySkill>();
	    /// <summary>
	    /// deadAttack takes tag 8 after spineID's tag 7; all three skill lists hold the same
	    /// EnemySkill shape and are told apart only by their tags.
	    /// </summary>
	    [global::ProtoBuf.ProtoMember(8, Name=@"deadAttack", DataFormat = global::ProtoBuf.DataFormat.Default)]
	    public global::System.Collections.Generic.List<EnemySkill> deadAttack
	    {
		    get { return _deadAttack; }
	    }
	  
	    /// <summary>
	    /// Nested message shared by normalAttack, specialAttack and deadAttack. Its tag numbering
	    /// starts again at 1 and is independent of the outer class.
	    /// </summary>
	    [global::ProtoBuf.ProtoContract(Name=@"EnemySkill")]
	    [global::System.Serializable]
	    public class EnemySkill : global::ProtoBuf.IExtensible
	    {
	
		    public EnemySkill() 
		    {}
	
		    /// <summary>
		    /// There is no initializer, so an absent skillID reads as 0. That also equals
		    /// DefaultValue(default(int)), so a skillID of 0 is never written.
		    /// </summary>
		    private int _skillID;
		    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"skillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		    [global::System.ComponentModel.DefaultValue(default(int))]
		    public int skillID
		    {
			    get { return _skillID; }
			    set { _skillID = value; }
		    }
		    /// <summary>
		    /// The -1 initializer and DefaultValue(-1f) must stay equal. A value of -1 is omitted
		    /// on save and restored by the initializer on load. The comparison is exact, so -0.999
		    /// is written.
		    /// </summary>
		    private float _atb = (float)-1;
		    /// <summary>
		    /// FixedSize writes the float as four raw bytes, whatever its value.
		    /// </summary>
		    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"atb", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		    [global::System.ComponentModel.DefaultValue(-1f)]
		    public float atb
		    {
			    get { return _atb; }
			    set { _atb = value; }
		    }
		    private float _castTime = (float)-1;
		    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"castTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		    [global::System.ComponentModel.DefaultValue(-1f)]
		    public float castTime
		    {
			    get { return _castTime; }
			    set { _castTime = value; }
		    }
		    private float _attackTime = (float)-1;
		    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"attackTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		    [global::System.ComponentModel.DefaultValue(-1f)]
		    public float attackTime
		    {
			    get { return _attackTime; }
			    set { _attackTime = value; }
		    }
		    /// <summary>
		    /// With a default of true, only false is written, and an absent field loads as true.
		    /// </summary>
		    private bool _isPlayAnimation = (bool)true;
		    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isPlayAnimation", DataFormat = global::ProtoBuf.DataFormat.Default)]
		    [global::System.ComponentModel.DefaultValue(true)]
		    public bool isPlayAnimation
		    {
			    get { return _isPlayAnimation; }
			    set { _isPlayAnimation = value; }
		    }
		    private bool _isAssignAnimation = (bool)false;
		    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"isAssignAnimation", DataFormat = global::ProtoBuf.DataFormat.Default)]
		    [global::System.ComponentModel.DefaultValue(false)]
		    public bool isAssignAnimation
		    {
			    get { return _isAssignAnimation; }
			    set { _isAssignAnimation = value; }
		    }
		    /// <summary>
		    /// A string equal to "PowerAtk" is omitted and reloads from the initializer. A null
		    /// assigned here is not written either, so it also comes back as "PowerAtk" after a
		    /// round trip.
		    /// </summary>
		    private string _animationName = "PowerAtk";
		    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"animationName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		    [global::System.ComponentModel.DefaultValue("PowerAtk")]
		    public string animationName
		    {
			    get { return _animationName; }
			    set { _animationName = value; }
		    }
		    private bool _isPowerful = (bool)false;
		    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"isPowerful", DataFormat = global::ProtoBuf.DataFormat.Default)]
		    [global::System.ComponentModel.DefaultValue(false)]
		    public bool isPowerful
		    {
			    get { return _isPowerful; }
			    set { _isPowerful = value; }
		    }
		    /// <summary>
		    /// The default is 1, so a stored 1 is omitted; any other value, including 0, is
		    /// written.
		    /// </summary>
		    private float _patternTimeScale = (float)1;
		    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"patternTimeScale", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		    [global::System.ComponentModel.DefaultValue(1f)]
		    public float patternTimeScale
		    {
			    get { return _patternTimeScale; }
			    set { _patternTimeScale = value; }
		    }
		    private bool _castPlayAnimation = (bool)true;
		    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"castPlayAnimation", DataFormat = global::ProtoBuf.DataFormat.Default)]
		    [global::System.ComponentModel.DefaultValue(true)]
		    public bool castPlayAnimation
		    {
			    get { return _castPlayAnimation; }
			    set { _castPlayAnimation = value; }
		    }
		    private bool _castAssignAnimation = (bool)false;
		    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"castAssignAnimation", DataFormat = global::ProtoBuf.DataFormat.Default)]
		    [global::System.ComponentModel.DefaultValue(false)]
		    public bool castAssignAnimation
		    {
			    get { return _castAssignAnimation; }
			    set { _castAssignAnimation = value; }
		    }
		    /// <summary>
		    /// Follows the same omission rule as animationName, but with its own default, "Cast".
		    /// </summary>
		    private string _castAnimationName = "Cast";
		    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"castAnimationName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		    [global::System.ComponentModel.DefaultValue("Cast")]
		    public string castAnimationName
		    {
			    get { return _castAnimationName; }
			    set { _castAnimationName = value; }
		    }
		    /// <summary>
		    /// Stores fields the contract does not know. Extensible.GetExtensionObject creates it
		    /// only when createIfMissing is true, so it stays null for messages that carry no
		    /// unknown data.
		    /// </summary>
		    private global::ProtoBuf.IExtension extensionObject;
		    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	    }
	  
	
	    /// <summary>
	    /// The outer message keeps its own unknown-field store, separate from the store in each
	    /// EnemySkill.
	    /// </summary>
	    private global::ProtoBuf.IExtension extensionObject;
	    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
	    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
