/*
 * Describes a stage as a serializable message: a required BaseContent, two optional integer links,
 * a list of waves and a list of stage-level enemies. Each Wave carries its own list of placed
 * enemies with position, layer and display flags. The stage-level Enemy type only pairs a linked
 * id with an id and a name. Protobuf-net builds the whole tree from the tag numbers on each member
 * and fills the read-only lists in place. Every class keeps tags it cannot map in its own
 * extension object, so extra fields survive a read and rewrite.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using scg = global::System.Collections.Generic;
namespace GalriVo.Inverse {

    #region Messages
    /// <summary>
    ///标记一个关卡
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContractAttribute(Name = @"StageContent")]
    public class StageContent : global::ProtoBuf.IExtensible
        {
            public StageContent() {
            }

            private global::GalriVo.Inverse.BaseContent _baseContent;
            /// <summary>
            /// This member is marked required, so it is written even if it holds a default. Every
            /// other scalar member in this file is optional and is left off the wire when it equals
            /// its declared default.
            /// </summary>
            [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::GalriVo.Inverse.BaseContent baseContent {
                get { return _baseContent; }
                set {
                    _baseContent = value;
                }
            }

            private int _linkSceneID;
            /// <summary>
            /// This member uses tag 3, not 2. No member here uses tag 2, so a field with tag 2 in
            /// incoming data lands in the extension object instead of a property. Zero is the
            /// default and is not written.
            /// </summary>
            [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"linkSceneID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValueAttribute(default(int))]
            public int linkSceneID {
                get { return _linkSceneID; }
                set {
                    _linkSceneID = value;
                }
            }

            /// <summary>
            /// The list is read-only and created up front, so it is never null. Deserialization
            /// adds waves to this instance, and callers can only clear or edit it, never replace
            /// it. Waves keep the order in which they were written.
            /// </summary>
            private readonly scg::List<global::GalriVo.Inverse.StageContent.Wave> _waveList = new scg::List<global::GalriVo.Inverse.StageContent.Wave>();
            [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"waveList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public scg::List<global::GalriVo.Inverse.StageContent.Wave> waveList {
                get { return _waveList; }
            }

            /// <summary>
            /// This list holds StageContent.Enemy, not Wave.Enemy. Both contracts are named Enemy,
            /// so only the full type names keep the stage list and the per-wave lists apart.
            /// </summary>
            private readonly scg::List<global::GalriVo.Inverse.StageContent.Enemy> _enemyList = new scg::List<global::GalriVo.Inverse.StageContent.Enemy>();
            [global::ProtoBuf.ProtoMemberAttribute(5, Name=@"enemyList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public scg::List<global::GalriVo.Inverse.StageContent.Enemy> enemyList {
                get { return _enemyList; }
            }

            private int _linkSceneContentID;
            /// <summary>
            /// Like linkSceneID, this is a plain varint whose zero default is omitted. A reader
            /// therefore cannot tell an explicit 0 from an absent value.
            /// </summary>
            [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"linkSceneContentID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValueAttribute(default(int))]
            public int linkSceneContentID {
                get { return _linkSceneContentID; }
                set {
                    _linkSceneContentID = value;
                }
            }

            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// The field is passed by reference so its storage is created lazily the first time
            /// createIfMissing is true. With false and nothing stored, the call returns null.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

    #region Nested types
            /// <summary>
            /// Describes one wave of the stage: a linked id, a boss flag, the starting phase and
            /// the enemies placed in it. It is serialized as an embedded message inside
            /// StageContent.waveList.
            /// </summary>
            [global::System.Serializable]
            [global::ProtoBuf.ProtoContractAttribute(Name = @"Wave")]
            public class Wave : global::ProtoBuf.IExtensible
                {
                    public Wave() {
                    }

                    /// <summary>
                    /// This has the same name and default as StageContent.linkSceneID but is a
                    /// separate field under its own tag 1. No code here links the two.
                    /// </summary>
                    private int _linkSceneID;
                    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"linkSceneID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
                    public int linkSceneID {
                        get { return _linkSceneID; }
                        set {
                            _linkSceneID = value;
                        }
                    }

                    /// <summary>
                    /// A false value is omitted from the output; only true is written.
                    /// </summary>
                    private bool _isBossWave;
                    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"isBossWave", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    [global::System.ComponentModel.DefaultValueAttribute(default(bool))]
                    public bool isBossWave {
                        get { return _isBossWave; }
                        set {
                            _isBossWave = value;
                        }
                    }

                    /// <summary>
                    /// The list uses the nested Wave.Enemy type, which carries placement and
                    /// display fields that the stage-level list lacks.
                    /// </summary>
                    private readonly scg::List<global::GalriVo.Inverse.StageContent.Wave.Enemy> _waveEnemyList = new scg::List<global::GalriVo.Inverse.StageContent.Wave.Enemy>();
                    [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"waveEnemyList", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    public scg::List<global::GalriVo.Inverse.StageContent.Wave.Enemy> waveEnemyList {
                        get { return _waveEnemyList; }
                    }

                    /// <summary>
                    /// The field initializer and the DefaultValueAttribute must both stay 1. A
                    /// value equal to the attribute is left off the wire, and a message without tag
                    /// 4 keeps the initializer. With both at 1, firstPhase = 1 writes nothing and
                    /// reads back as 1. If only the initializer became 0, a stored 1 would read
                    /// back as 0.
                    /// </summary>
                    private int _firstPhase = 1;
                    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"firstPhase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                    [global::System.ComponentModel.DefaultValueAttribute(1)]
                    public int firstPhase {
                        get { return _firstPhase; }
                        set {
                            _firstPhase = value;
                        }
                    }

                    /// <summary>
                    /// This storage is separate from the stage's extension object, so unknown tags
                    /// are kept per wave.
                    /// </summary>
                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                        return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                    }

                    /// <summary>
                    /// Describes one enemy placed in a wave. Tag 3 is skipped between enemyID and
                    /// x, so a tag 3 field in incoming data is kept only in this object's extension
                    /// storage.
                    /// </summary>
                    [global::System.Serializable]
                    [global::ProtoBuf.ProtoContractAttribute(Name = @"Enemy")]
                    public class Enemy : global::ProtoBuf.IExtensible
                        {
                            public Enemy() {
                            }

                            /// <summary>
                            /// id and enemyID are separate tags, and no check ties them together.
                            /// Duplicates and negative values are accepted as they are.
                            /// </summary>
                            private int _id;
                            [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValueAttribute(default(int))]
                            public int id {
                                get { return _id; }
                                set {
                                    _id = value;
                                }
                            }

                            private int _enemyID;
                            [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"enemyID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValueAttribute(default(int))]
                            public int enemyID {
                                get { return _enemyID; }
                                set {
                                    _enemyID = value;
                                }
                            }

                            /// <summary>
                            /// FixedSize writes the float as four bytes regardless of its value.
                            /// Because 0 is the default, a position of exactly 0 is not written at
                            /// all.
                            /// </summary>
                            private float _x;
                            [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                            [global::System.ComponentModel.DefaultValueAttribute(default(float))]
                            public float x {
                                get { return _x; }
                                set {
                                    _x = value;
                                }
                            }

                            /// <summary>
                            /// This uses the same encoding as x. The two are read back
                            /// independently, so a message may carry only one of them and the other
                            /// stays 0.
                            /// </summary>
                            private float _y;
                            [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                            [global::System.ComponentModel.DefaultValueAttribute(default(float))]
                            public float y {
                                get { return _y; }
                                set {
                                    _y = value;
                                }
                            }

                            private bool _isBoss;
                            [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"isBoss", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            [global::System.ComponentModel.DefaultValueAttribute(default(bool))]
                            public bool isBoss {
                                get { return _isBoss; }
                                set {
                                    _isBoss = value;
                                }
                            }

                            /// <summary>
                            /// The value is passed through unchanged. Any value is accepted, and
                            /// negatives take ten bytes as varints.
                            /// </summary>
                            private int _hpFlag;
                            [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"hpFlag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValueAttribute(default(int))]
                            public int hpFlag {
                                get { return _hpFlag; }
                                set {
                                    _hpFlag = value;
                                }
                            }

                            private bool _whenDieFinishWave;
                            [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"whenDieFinishWave", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            [global::System.ComponentModel.DefaultValueAttribute(default(bool))]
                            public bool whenDieFinishWave {
                                get { return _whenDieFinishWave; }
                                set {
                                    _whenDieFinishWave = value;
                                }
                            }

                            /// <summary>
                            /// As with firstPhase, the initializer and the attribute both hold 1.
                            /// Layer 1 is never written and an absent tag 9 reads as 1, while a
                            /// layer of 0 is written explicitly.
                            /// </summary>
                            private int _layer = 1;
                            [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"layer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValueAttribute(1)]
                            public int layer {
                                get { return _layer; }
                                set {
                                    _layer = value;
                                }
                            }

                            private int _dieEffect;
                            [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"dieEffect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValueAttribute(default(int))]
                            public int dieEffect {
                                get { return _dieEffect; }
                                set {
                                    _dieEffect = value;
                                }
                            }

                            /// <summary>
                            /// The default is true in both places, so only false reaches the wire.
                            /// A message lacking tag 11 gives true, not the false a bool would
                            /// otherwise start with.
                            /// </summary>
                            private bool _playerPhaseAttack = true;
                            [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"playerPhaseAttack", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            [global::System.ComponentModel.DefaultValueAttribute(true)]
                            public bool playerPhaseAttack {
                                get { return _playerPhaseAttack; }
                                set {
                                    _playerPhaseAttack = value;
                                }
                            }

                            /// <summary>
                            /// The same true-default rule as playerPhaseAttack applies here and to
                            /// showHP and showATB below.
                            /// </summary>
                            private bool _shadow = true;
                            [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"shadow", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            [global::System.ComponentModel.DefaultValueAttribute(true)]
                            public bool shadow {
                                get { return _shadow; }
                                set {
                                    _shadow = value;
                                }
                            }

                            private bool _showHP = true;
                            [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name=@"showHP", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            [global::System.ComponentModel.DefaultValueAttribute(true)]
                            public bool showHP {
                                get { return _showHP; }
                                set {
                                    _showHP = value;
                                }
                            }

                            private bool _showATB = true;
                            [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = false, Name=@"showATB", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            [global::System.ComponentModel.DefaultValueAttribute(true)]
                            public bool showATB {
                                get { return _showATB; }
                                set {
                                    _showATB = value;
                                }
                            }

                            /// <summary>
                            /// Each Enemy has its own extension storage, so unknown tags on one
                            /// enemy do not affect its siblings.
                            /// </summary>
                            private global::ProtoBuf.IExtension extensionObject;
                            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                            }
                        }
                }

            /// <summary>
            /// Describes a stage-level enemy entry, serialized inside enemyList. It shares the
            /// contract name Enemy with the wave type but has a different tag set. Tag 1 is id
            /// there but linkEnemyID here, so reading one as the other would put values in the
            /// wrong members.
            /// </summary>
            [global::System.Serializable]
            [global::ProtoBuf.ProtoContractAttribute(Name = @"Enemy")]
            public class Enemy : global::ProtoBuf.IExtensible
                {
                    public Enemy() {
                    }

                    private int _linkEnemyID;
                    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"linkEnemyID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
                    public int linkEnemyID {
                        get { return _linkEnemyID; }
                        set {
                            _linkEnemyID = value;
                        }
                    }

                    /// <summary>
                    /// This is tag 2 here but tag 1 in Wave.Enemy. Keep each type's numbering
                    /// fixed, because stored data identifies fields by tag, not by name.
                    /// </summary>
                    private int _id;
                    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
                    public int id {
                        get { return _id; }
                        set {
                            _id = value;
                        }
                    }

                    /// <summary>
                    /// The name starts as an empty string rather than null. With the matching
                    /// attribute, an empty name is left off the wire, and a read without tag 3
                    /// leaves it empty.
                    /// </summary>
                    private string _name = "";
                    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    [global::System.ComponentModel.DefaultValueAttribute("")]
                    public string name {
                        get { return _name; }
                        set {
                            _name = value;
                        }
                    }

                    /// <summary>
                    /// Unknown tags on a stage-level enemy are kept here, apart from the wave
                    /// enemies' storage.
                    /// </summary>
                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                        return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                    }
                }
    #endregion
        }

    #endregion
}

#endregion Designer generated code
