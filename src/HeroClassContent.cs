/*
 * Describes a hero class as a protobuf-net message: a required baseContent, integer stats and IDs,
 * two critical floats, four integer lists, skill-point settings and a run of link values. Each
 * optional scalar is written only when it differs from its DefaultValue. On load an absent field
 * keeps its field initializer, so every initializer must agree with its attribute. The lists are
 * created once, exposed without setters and filled in place by the deserializer. Tags the contract
 * does not know are held in extensionObject and written back out on re-serialization.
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
    /// Tags run from 1 to 28 with no gaps. A new member needs an unused tag, because reusing one
    /// would feed old stored values into it.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroClassContent")]
    public class HeroClassContent : global::ProtoBuf.IExtensible
    {
	
	    public HeroClassContent() 
	    {}
	    private BaseContent _baseContent;
	    /// <summary>
	    /// IsRequired is true, so this member is always written, unlike the optional scalars below.
	    /// </summary>
	    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
	    public BaseContent baseContent
	    {
		    get { return _baseContent; }
		    set { _baseContent = value; }
	    }
	    /// <summary>
	    /// basicClassID and basicWeaponID default to 1, not 0. A stored 1 is omitted and an absent
	    /// field reads as 1, while 0 is written explicitly.
	    /// </summary>
	    private int _basicClassID = (int)1;
	    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"basicClassID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(1)]
	    public int basicClassID
	    {
		    get { return _basicClassID; }
		    set { _basicClassID = value; }
	    }
	    private int _basicWeaponID = (int)1;
	    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"basicWeaponID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(1)]
	    public int basicWeaponID
	    {
		    get { return _basicWeaponID; }
		    set { _basicWeaponID = value; }
	    }
	    /// <summary>
	    /// hp, atk, def and ap all default to 100. Changing one initializer means changing its
	    /// matching DefaultValue too, or an omitted 100 would load as the new initializer value.
	    /// </summary>
	    private int _hp = (int)100;
	    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int hp
	    {
		    get { return _hp; }
		    set { _hp = value; }
	    }
	    private int _atk = (int)100;
	    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"atk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int atk
	    {
		    get { return _atk; }
		    set { _atk = value; }
	    }
	    private int _def = (int)100;
	    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"def", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int def
	    {
		    get { return _def; }
		    set { _def = value; }
	    }
	    private int _ap = (int)100;
	    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"ap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int ap
	    {
		    get { return _ap; }
		    set { _ap = value; }
	    }
	    /// <summary>
	    /// The default is 2, so only values other than exactly 2.0f are written.
	    /// </summary>
	    private float _criticalDamage = (float)2;
	    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"criticalDamage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
	    [global::System.ComponentModel.DefaultValue(2f)]
	    public float criticalDamage
	    {
		    get { return _criticalDamage; }
		    set { _criticalDamage = value; }
	    }
	    /// <summary>
	    /// (float)0.05 and 0.05f give the same single-precision value. The exact equality check
	    /// that decides omission therefore holds for the starting value, and an untouched
	    /// criticalRate is never written.
	    /// </summary>
	    private float _criticalRate = (float)0.05;
	    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"criticalRate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
	    [global::System.ComponentModel.DefaultValue(0.05f)]
	    public float criticalRate
	    {
		    get { return _criticalRate; }
		    set { _criticalRate = value; }
	    }
	    /// <summary>
	    /// breakShield defaults to 2, so an absent field reads as 2, while 0 is written explicitly.
	    /// </summary>
	    private int _breakShield = (int)2;
	    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"breakShield", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(2)]
	    public int breakShield
	    {
		    get { return _breakShield; }
		    set { _breakShield = value; }
	    }
	    /// <summary>
	    /// activeSkill, activeSkillImage, leaderPassive and the six link members default to 0,
	    /// which is also what an absent field leaves.
	    /// </summary>
	    private int _activeSkill = (int)0;
	    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"activeSkill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int activeSkill
	    {
		    get { return _activeSkill; }
		    set { _activeSkill = value; }
	    }
	    /// <summary>
	    /// IsPacked is not set, so each element is written as its own tagged varint, and a list of
	    /// n items costs n tag bytes on top of the values. Order and duplicates are kept exactly as
	    /// given.
	    /// </summary>
	    private readonly global::System.Collections.Generic.List<int> _weaponTypeList = new global::System.Collections.Generic.List<int>();
	    [global::ProtoBuf.ProtoMember(12, Name=@"weaponTypeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    public global::System.Collections.Generic.List<int> weaponTypeList
	    {
		    get { return _weaponTypeList; }
	    }
	  
	    /// <summary>
	    /// Same encoding and in-place filling as weaponTypeList, but under tag 13.
	    /// </summary>
	    private readonly global::System.Collections.Generic.List<int> _armorTypeList = new global::System.Collections.Generic.List<int>();
	    [global::ProtoBuf.ProtoMember(13, Name=@"armorTypeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    public global::System.Collections.Generic.List<int> armorTypeList
	    {
		    get { return _armorTypeList; }
	    }
	  
	    private readonly global::System.Collections.Generic.List<int> _trinketTypeList = new global::System.Collections.Generic.List<int>();
	    [global::ProtoBuf.ProtoMember(14, Name=@"trinketTypeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    public global::System.Collections.Generic.List<int> trinketTypeList
	    {
		    get { return _trinketTypeList; }
	    }
	  
	    /// <summary>
	    /// activeSkillPoint, spCost and spValue default to 100, while spType defaults to 1.
	    /// </summary>
	    private int _activeSkillPoint = (int)100;
	    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"activeSkillPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int activeSkillPoint
	    {
		    get { return _activeSkillPoint; }
		    set { _activeSkillPoint = value; }
	    }
	    private int _spType = (int)1;
	    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"spType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(1)]
	    public int spType
	    {
		    get { return _spType; }
		    set { _spType = value; }
	    }
	    private int _spCost = (int)100;
	    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"spCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int spCost
	    {
		    get { return _spCost; }
		    set { _spCost = value; }
	    }
	    private int _spValue = (int)100;
	    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"spValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(100)]
	    public int spValue
	    {
		    get { return _spValue; }
		    set { _spValue = value; }
	    }
	    private int _activeSkillImage = (int)0;
	    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"activeSkillImage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int activeSkillImage
	    {
		    get { return _activeSkillImage; }
		    set { _activeSkillImage = value; }
	    }
	    /// <summary>
	    /// Starts as string.Empty to match DefaultValue(""). An empty string is omitted, and a null
	    /// one is not written either, so both come back as empty after a round trip.
	    /// </summary>
	    private string _activeSkillSpineAnimation = string.Empty;
	    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"activeSkillSpineAnimation", DataFormat = global::ProtoBuf.DataFormat.Default)]
	    [global::System.ComponentModel.DefaultValue("")]
	    public string activeSkillSpineAnimation
	    {
		    get { return _activeSkillSpineAnimation; }
		    set { _activeSkillSpineAnimation = value; }
	    }
	    private int _leaderPassive = (int)0;
	    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"leaderPassive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int leaderPassive
	    {
		    get { return _leaderPassive; }
		    set { _leaderPassive = value; }
	    }
	    /// <summary>
	    /// Kept apart from the scalar basicClassID at tag 2; setting one does not change the other.
	    /// </summary>
	    private readonly global::System.Collections.Generic.List<int> _basicClassList = new global::System.Collections.Generic.List<int>();
	    [global::ProtoBuf.ProtoMember(22, Name=@"basicClassList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    public global::System.Collections.Generic.List<int> basicClassList
	    {
		    get { return _basicClassList; }
	    }
	  
	    /// <summary>
	    /// linkIcon through linkResult (tags 23 to 28) are plain ints defaulting to 0. A hero class
	    /// with all six at 0 adds no bytes for them.
	    /// </summary>
	    private int _linkIcon = (int)0;
	    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"linkIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int linkIcon
	    {
		    get { return _linkIcon; }
		    set { _linkIcon = value; }
	    }
	    private int _linkHurt = (int)0;
	    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"linkHurt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int linkHurt
	    {
		    get { return _linkHurt; }
		    set { _linkHurt = value; }
	    }
	    private int _linkFull = (int)0;
	    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"linkFull", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int linkFull
	    {
		    get { return _linkFull; }
		    set { _linkFull = value; }
	    }
	    private int _linkItem = (int)0;
	    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"linkItem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int linkItem
	    {
		    get { return _linkItem; }
		    set { _linkItem = value; }
	    }
	    private int _linkTeam = (int)0;
	    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"linkTeam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int linkTeam
	    {
		    get { return _linkTeam; }
		    set { _linkTeam = value; }
	    }
	    private int _linkResult = (int)0;
	    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"linkResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	    [global::System.ComponentModel.DefaultValue(0)]
	    public int linkResult
	    {
		    get { return _linkResult; }
		    set { _linkResult = value; }
	    }
	    /// <summary>
	    /// Unknown-field store for this message, created only when it is asked for.
	    /// </summary>
	    private global::ProtoBuf.IExtension extensionObject;
	    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
	    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
