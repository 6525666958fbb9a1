/*
 * Declares fixed-size unmanaged structs whose inner sequential blocks reserve raw bytes through
 * their layout Size, with explicit-layout padding overlaying each block's tail.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Fusion;
using Fusion.Sockets;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
namespace Fusion.CodeGen {
internal unsafe partial struct NetworkBlock : Fusion.INetworkStruct {
  /// <summary>
  /// Only one int is named; the 8112 bytes come from Size.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 8112)]
  [UnsafeValueTypeAttribute()]
  public struct Payload
  {
    private int FixedElementField;
  }
}
[StructLayout(LayoutKind.Explicit)]
[Serializable()]
[Fusion.NetworkStructWeavedAttribute(4)]
internal unsafe struct SmallNetworkStruct : Fusion.INetworkStruct {
  [FieldOffset(0)]
  public DataBlock16 Data;
  /// <summary>
  /// Three ints from offset 4 end at byte 16, Data's end, keeping four ints, the weaved value.
  /// </summary>
  [NonSerializedAttribute()]
  [FieldOffset(4)]
  private fixed int Padding[3];
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [UnsafeValueTypeAttribute()]
  public struct DataBlock16
  {
    private int FixedElementField;
  }
}
[StructLayout(LayoutKind.Explicit)]
[Serializable()]
[Fusion.NetworkStructWeavedAttribute(78)]
internal unsafe struct MediumNetworkStruct : Fusion.INetworkStruct {
  [FieldOffset(0)]
  public DataBlock312 Data;
  /// <summary>
  /// 77 ints from offset 4 end at byte 312: 78 ints, the weaved value.
  /// </summary>
  [NonSerializedAttribute()]
  [FieldOffset(4)]
  private fixed int Padding[77];
  [StructLayout(LayoutKind.Sequential, Size = 312)]
  [UnsafeValueTypeAttribute()]
  public struct DataBlock312
  {
    private int FixedElementField;
  }
}
}
