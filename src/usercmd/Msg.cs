/*
 * Declares protobuf-net message contracts, each a plain set of private fields behind properties
 * whose ProtoMember numbers fix the wire layout. Larger messages nest smaller ones: MsgLoginResult
 * and MsgTop hold lists of MsgPlayer, MsgLoginResult and MsgScene hold MsgBall entries, MsgScene
 * also holds BallEat, BallScore and BallMove entries, and MsgAddPlayer wraps one MsgPlayer. No
 * state is shared between instances and no call order is needed; a caller sets properties, appends
 * to the getter-only lists and hands the object to the protobuf-net serializer. Every class
 * implements IExtensible, so fields it does not declare are kept through a read and a later write.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgLoginResult")]
  public partial class MsgLoginResult : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Fields 1, 2, 6, 7 and 8 are required and are written on every serialization even at zero or
    /// false, while the optional uint fields 9 to 12 are skipped whenever they equal their
    /// DefaultValue of 0.
    /// </summary>
    private bool _ok;
    private ulong _id;
    /// <summary>
    /// _name starts as "", the same value as its DefaultValue, so an empty name is omitted on write
    /// and an absent field 3 reads back as "".
    /// </summary>
    private string _name = "";
    /// <summary>
    /// _others and _balls are readonly and exposed without setters, so the deserializer appends
    /// decoded entries into these same instances and callers fill them with Add; the lists are
    /// never null, and an empty list writes no bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MsgPlayer> _others = new global::System.Collections.Generic.List<MsgPlayer>();
    private readonly global::System.Collections.Generic.List<MsgBall> _balls = new global::System.Collections.Generic.List<MsgBall>();
    private uint _time;
    private uint _frame;
    private uint _Local;
    /// <summary>
    /// These four optional fields start at default(uint) to match their DefaultValue attributes;
    /// keeping the initializer and the attribute equal means a value omitted on write comes back
    /// identical on read.
    /// </summary>
    private uint _tname = default(uint);
    private uint _Effects = default(uint);
    private uint _Skins = default(uint);
    private uint _LifeNum = default(uint);
    /// <summary>
    /// Repeated field 13 is not marked packed, so each element is written with its own tag followed
    /// by its varint.
    /// </summary>
    private readonly global::System.Collections.Generic.List<uint> _Objects = new global::System.Collections.Generic.List<uint>();
    /// <summary>
    /// Store for fields read from the wire that this class does not declare, so they can be written
    /// back out; it stays null until Extensible.GetExtensionObject creates it.
    /// </summary>
    private IExtension extensionObject;

    public MsgLoginResult() {}
    
    /// <summary>
    /// The field number, not the property name or the Name argument, identifies each value on the
    /// wire, so changing a number breaks compatibility with any peer using the old numbering.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ok", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool ok
    {
      get { return _ok; }
      set { _ok = value; }
    }
    /// <summary>
    /// TwosComplement writes a plain varint: an id of 300 takes two bytes, and the largest ulong
    /// takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// DefaultValue("") lets protobuf-net omit name when it equals "", so an empty name costs no
    /// bytes.
    /// </summary>
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    [global::ProtoBuf.ProtoMember(4, Name=@"others", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MsgPlayer> others
    {
      get { return _others; }
    }
  
    [global::ProtoBuf.ProtoMember(5, Name=@"balls", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MsgBall> balls
    {
      get { return _balls; }
    }
  
    /// <summary>
    /// time, frame and Local are required, so each costs at least one tag byte and one value byte
    /// even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint time
    {
      get { return _time; }
      set { _time = value; }
    }
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint frame
    {
      get { return _frame; }
      set { _frame = value; }
    }
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Local", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Local
    {
      get { return _Local; }
      set { _Local = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"tname", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tname
    {
      get { return _tname; }
      set { _tname = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Effects", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Effects
    {
      get { return _Effects; }
      set { _Effects = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"Skins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Skins
    {
      get { return _Skins; }
      set { _Skins = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"LifeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint LifeNum
    {
      get { return _LifeNum; }
      set { _LifeNum = value; }
    }
    /// <summary>
    /// Objects is field 13 here but field 8 in MsgPlayer, so the two player layouts are not
    /// interchangeable on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, Name=@"Objects", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<uint> Objects
    {
      get { return _Objects; }
    }
  
    /// <summary>
    /// Explicit IExtensible member that protobuf-net calls to reach the unknown-field store;
    /// Extensible.GetExtensionObject creates it in extensionObject only when createIfMissing is
    /// true, otherwise it may return null.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgTop")]
  public partial class MsgTop : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Every field is optional or repeated, so a new MsgTop with no players and both counters at 0
    /// serializes to zero bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MsgPlayer> _players = new global::System.Collections.Generic.List<MsgPlayer>();
    /// <summary>
    /// WatchNum and EndTime are skipped on write when 0 and read back as 0 when absent, because the
    /// initializers match their DefaultValue attributes.
    /// </summary>
    private uint _WatchNum = default(uint);
    private uint _EndTime = default(uint);
    private IExtension extensionObject;

    public MsgTop() {}
    
    [global::ProtoBuf.ProtoMember(1, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MsgPlayer> players
    {
      get { return _players; }
    }
  
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"WatchNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint WatchNum
    {
      get { return _WatchNum; }
      set { _WatchNum = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint EndTime
    {
      get { return _EndTime; }
      set { _EndTime = value; }
    }
    /// <summary>
    /// Same lazily created unknown-field store as in MsgLoginResult.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgBall")]
  public partial class MsgBall : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Only id, type, x and y are required; own, score, color, nx and ny are optional and drop out
    /// of the encoding when they are zero.
    /// </summary>
    private uint _id;
    /// <summary>
    /// _type is a signed int written as TwosComplement, so a negative value such as -1 becomes a
    /// ten-byte varint, while 0 to 127 take one byte.
    /// </summary>
    private int _type;
    /// <summary>
    /// _own is a ulong, the same type as MsgPlayer.id and MsgLoginResult.id.
    /// </summary>
    private ulong _own = default(ulong);
    private uint _score = default(uint);
    private uint _color = default(uint);
    /// <summary>
    /// _x and _y have no initializer, so they start at 0, and being required they are written even
    /// then.
    /// </summary>
    private int _x;
    private int _y;
    private int _nx = default(int);
    private int _ny = default(int);
    private IExtension extensionObject;

    public MsgBall() {}
    
    /// <summary>
    /// id is a uint varint: values up to 127 take one byte, 128 to 16383 take two.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint id
    {
      get { return _id; }
      set { _id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"own", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong own
    {
      get { return _own; }
      set { _own = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint score
    {
      get { return _score; }
      set { _score = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint color
    {
      get { return _color; }
      set { _color = value; }
    }
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int x
    {
      get { return _x; }
      set { _x = value; }
    }
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int y
    {
      get { return _y; }
      set { _y = value; }
    }
    /// <summary>
    /// Here DefaultValue follows ProtoMember; attribute order has no effect, so nx and ny behave
    /// like the other optional fields and are skipped when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"nx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int nx
    {
      get { return _nx; }
      set { _nx = value; }
    }
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ny", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ny
    {
      get { return _ny; }
      set { _ny = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BallMove")]
  public partial class BallMove : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// All five fields are required and none has an initializer, so every BallMove starts at zeros
    /// and always encodes id, x, y, nx and ny.
    /// </summary>
    private uint _id;
    private int _x;
    private int _y;
    private int _nx;
    private int _ny;
    private IExtension extensionObject;

    public BallMove() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint id
    {
      get { return _id; }
      set { _id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int x
    {
      get { return _x; }
      set { _x = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int y
    {
      get { return _y; }
      set { _y = value; }
    }
    /// <summary>
    /// Unlike MsgBall.nx, this nx is required and has no DefaultValue, so a 0 is written rather
    /// than skipped.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"nx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int nx
    {
      get { return _nx; }
      set { _nx = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"ny", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ny
    {
      get { return _ny; }
      set { _ny = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BallEat")]
  public partial class BallEat : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// source and target are both required uints, the same width as MsgBall.id, so every BallEat
    /// carries both fields.
    /// </summary>
    private uint _source;
    private uint _target;
    private IExtension extensionObject;

    public BallEat() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint source
    {
      get { return _source; }
      set { _source = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"target", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint target
    {
      get { return _target; }
      set { _target = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BallScore")]
  public partial class BallScore : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Both fields are required, so a BallScore with id 0 and score 0 still encodes as four bytes:
    /// a one-byte tag and a one-byte value for each.
    /// </summary>
    private uint _id;
    private uint _score;

    private IExtension extensionObject;

    public BallScore() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint id
    {
      get { return _id; }
      set { _id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint score
    {
      get { return _score; }
      set { _score = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgScene")]
  public partial class MsgScene : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Five repeated lists and one required frame; with every list empty the message still holds
    /// frame, so its smallest encoding is two bytes, a tag plus a frame of 0 to 127.
    /// </summary>
    private readonly global::System.Collections.Generic.List<BallEat> _eats = new global::System.Collections.Generic.List<BallEat>();
    private readonly global::System.Collections.Generic.List<MsgBall> _adds = new global::System.Collections.Generic.List<MsgBall>();
    private readonly global::System.Collections.Generic.List<BallScore> _score = new global::System.Collections.Generic.List<BallScore>();
    private readonly global::System.Collections.Generic.List<BallMove> _moves = new global::System.Collections.Generic.List<BallMove>();
    /// <summary>
    /// _removes holds uint values, the same width as MsgBall.id, each written as its own tagged
    /// varint.
    /// </summary>
    private readonly global::System.Collections.Generic.List<uint> _removes = new global::System.Collections.Generic.List<uint>();
    private uint _frame;
    private IExtension extensionObject;

    public MsgScene() {}
    
    /// <summary>
    /// The list properties have no setters; on read each decoded element is appended, so merging
    /// into an instance that already holds items adds to them instead of replacing them.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"eats", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<BallEat> eats
    {
      get { return _eats; }
    }
  
    /// <summary>
    /// adds reuses MsgBall, so each entry follows MsgBall's required and optional rules inside its
    /// own length-prefixed element.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"adds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MsgBall> adds
    {
      get { return _adds; }
    }
  
    [global::ProtoBuf.ProtoMember(3, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<BallScore> score
    {
      get { return _score; }
    }
  
    [global::ProtoBuf.ProtoMember(4, Name=@"moves", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<BallMove> moves
    {
      get { return _moves; }
    }
  
    /// <summary>
    /// removes is the only list of scalars in MsgScene; its elements are plain uint varints rather
    /// than nested messages.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, Name=@"removes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<uint> removes
    {
      get { return _removes; }
    }
  
    /// <summary>
    /// frame is the only required field in MsgScene.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint frame
    {
      get { return _frame; }
      set { _frame = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgPlayer")]
  public partial class MsgPlayer : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Carries the same player fields as MsgLoginResult (tname, Effects, Skins, LifeNum, Objects)
    /// but numbered 3 to 8 instead of 8 to 13, so one message cannot be decoded as the other.
    /// </summary>
    private ulong _id;
    /// <summary>
    /// _name has no initializer and starts null, unlike MsgLoginResult._name, which starts as "".
    /// </summary>
    private string _name;
    /// <summary>
    /// local is optional here while MsgLoginResult.Local is required, so a zero local is omitted
    /// from a MsgPlayer but always written in a MsgLoginResult.
    /// </summary>
    private uint _local = default(uint);
    private uint _tname = default(uint);
    private uint _Effects = default(uint);
    private uint _Skins = default(uint);
    private uint _LifeNum = default(uint);
    private readonly global::System.Collections.Generic.List<uint> _Objects = new global::System.Collections.Generic.List<uint>();
    private IExtension extensionObject;

    public MsgPlayer() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong id
    {
      get { return _id; }
      set { _id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"local", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint local
    {
      get { return _local; }
      set { _local = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"tname", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tname
    {
      get { return _tname; }
      set { _tname = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Effects", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Effects
    {
      get { return _Effects; }
      set { _Effects = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Skins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Skins
    {
      get { return _Skins; }
      set { _Skins = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"LifeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint LifeNum
    {
      get { return _LifeNum; }
      set { _LifeNum = value; }
    }
    /// <summary>
    /// Repeated uint field 8, written one tagged varint per element; an empty list adds nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, Name=@"Objects", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<uint> Objects
    {
      get { return _Objects; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgAddPlayer")]
  public partial class MsgAddPlayer : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// _player starts null; when set it is written as a length-prefixed nested message holding the
    /// MsgPlayer encoding.
    /// </summary>
    private MsgPlayer _player;
    private IExtension extensionObject;

    public MsgAddPlayer() {}
    
    /// <summary>
    /// Required nested message; the inner MsgPlayer brings its own required id and name.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public MsgPlayer player
    {
      get { return _player; }
      set { _player = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgRemovePlayer")]
  public partial class MsgRemovePlayer : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Carries only a required ulong id, the same type as MsgPlayer.id, so an id of 0 is still
    /// written.
    /// </summary>
    private ulong _id;
    private IExtension extensionObject;

    public MsgRemovePlayer() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong id
    {
      get { return _id; }
      set { _id = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgMove")]
  public partial class MsgMove : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// way and power are signed and required; each is one tag byte plus a varint, so values 0 to
    /// 127 give a four-byte message, and any negative value costs ten bytes for that field.
    /// </summary>
    private int _way;
    private int _power;
    private IExtension extensionObject;

    public MsgMove() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"way", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int way
    {
      get { return _way; }
      set { _way = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int power
    {
      get { return _power; }
      set { _power = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgBreak")]
  public partial class MsgBreak : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Single optional field; a BeBreak of 0 gives an empty encoding, identical to a message with
    /// the field absent.
    /// </summary>
    private uint _BeBreak = default(uint);
    private IExtension extensionObject;

    public MsgBreak() {}
    
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BeBreak", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint BeBreak
    {
      get { return _BeBreak; }
      set { _BeBreak = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgFeed")]
  public partial class MsgFeed : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Declares no fields, so a MsgFeed encodes as zero bytes unless unknown fields were kept in
    /// the extension store.
    /// </summary>
    private IExtension extensionObject;

    public MsgFeed() {}
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgRelife")]
  public partial class MsgRelife : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// All three fields are optional, with initializers equal to their DefaultValue, so a fresh
    /// MsgRelife encodes empty and an empty read gives name "" with time and frame 0.
    /// </summary>
    private string _name = "";
    private uint _time = default(uint);
    private uint _frame = default(uint);
    private IExtension extensionObject;

    public MsgRelife() {}
    
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint time
    {
      get { return _time; }
      set { _time = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint frame
    {
      get { return _frame; }
      set { _frame = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgRename")]
  public partial class MsgRename : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// id and name are both required; _name has no initializer and starts null, like
    /// MsgPlayer._name.
    /// </summary>
    private ulong _id;
    private string _name;
    private IExtension extensionObject;

    public MsgRename() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong id
    {
      get { return _id; }
      set { _id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgDeath")]
  public partial class MsgDeath : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// All five fields are required and none has an initializer, so the uint fields start at 0 and
    /// killName starts null.
    /// </summary>
    private uint _maxScore;
    private uint _top;
    private uint _killNum;
    private string _killName;
    private uint _liveTime;
    private IExtension extensionObject;

    public MsgDeath() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"maxScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint maxScore
    {
      get { return _maxScore; }
      set { _maxScore = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"top", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint top
    {
      get { return _top; }
      set { _top = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"killNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint killNum
    {
      get { return _killNum; }
      set { _killNum = value; }
    }
    /// <summary>
    /// killName is a length-prefixed UTF-8 string: a five-character ASCII name takes one tag byte,
    /// one length byte and five data bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"killName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string killName
    {
      get { return _killName; }
      set { _killName = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"liveTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint liveTime
    {
      get { return _liveTime; }
      set { _liveTime = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndPlayer")]
  public partial class EndPlayer : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Five required fields (Id, UName, Name, Score, KillNum) come before seven optional ones,
    /// which are skipped on write when they equal 0 or, for PassIcon, "".
    /// </summary>
    private ulong _Id;
    private string _UName;
    private string _Name;
    /// <summary>
    /// _Score is a ulong, wider than the uint score fields in MsgBall and BallScore.
    /// </summary>
    private ulong _Score;
    private uint _KillNum;
    private uint _Sex = default(uint);
    private uint _Icon = default(uint);
    /// <summary>
    /// _PassIcon sits between Icon and Location in the class but uses field number 12, the highest
    /// in this message; the number, not its place in the class, identifies it on the wire.
    /// </summary>
    private string _PassIcon = "";
    private uint _Location = default(uint);
    private uint _Money = default(uint);
    private uint _TName = default(uint);
    private uint _Rank = default(uint);
    private IExtension extensionObject;

    public EndPlayer() {}
    
    /// <summary>
    /// Id is a required ulong, the same type as MsgPlayer.id, written as a varint of one to ten
    /// bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong Id
    {
      get { return _Id; }
      set { _Id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"UName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string UName
    {
      get { return _UName; }
      set { _UName = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong Score
    {
      get { return _Score; }
      set { _Score = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"KillNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint KillNum
    {
      get { return _KillNum; }
      set { _KillNum = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Sex
    {
      get { return _Sex; }
      set { _Sex = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Icon
    {
      get { return _Icon; }
      set { _Icon = value; }
    }
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"PassIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PassIcon
    {
      get { return _PassIcon; }
      set { _PassIcon = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"Location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Location
    {
      get { return _Location; }
      set { _Location = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Money
    {
      get { return _Money; }
      set { _Money = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"TName", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint TName
    {
      get { return _TName; }
      set { _TName = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Rank
    {
      get { return _Rank; }
      set { _Rank = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
