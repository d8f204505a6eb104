/*
 * Builds the protobuf schema for this contract once, from an embedded serialized file descriptor,
 * and binds each enum and message in it to its C# type. The one message class shown, EmptyParams,
 * declares no fields. Its wire form, size, equality, hash and merge therefore depend only on the
 * unknown fields it has kept. Every message's Descriptor reads the shared file Descriptor and
 * picks its own entry by position, so the registration order in the static constructor and those
 * indexes must stay in step.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace EvdaRen.ZalvaVel {

/// <summary>
/// Holds the single FileDescriptor for the whole contract; message classes reach their schema
/// through this class rather than building their own.
/// </summary>
public static class CyraTroAiFoodDefineReflection {

  #region Descriptor
  /// <summary>
  /// The static constructor runs before this getter is first used, so callers always see the
  /// finished descriptor and never null.
  /// </summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  /// <summary>
  /// Written only by the static constructor and never reassigned afterwards, so all messages share
  /// one schema instance.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Decodes the descriptor bytes, builds the FileDescriptor, and registers the C# types in the
  /// order the schema declares them. The five enums come first, then the messages. Each message's
  /// name array lists its C# property names in field order, so renaming a property without updating
  /// these strings breaks reflection-based access such as JSON formatting.
  /// </summary>
  static CyraTroAiFoodDefineReflection() {
    // The chunks are joined before decoding, so the string is one base64 payload. A damaged chunk
    // makes FromBase64String throw inside the type initializer, and every later use of this class
    // or of any message's Descriptor then fails with TypeInitializationException.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChdZdVRvb0FpRm9vZERlZmluZS5wcm90bxIVWW9Zby5ZdVRvb0FpRm9vZFBi",
          "LlYxIg0KC0VtcHR5UGFyYW1zIksKC1B1YmxpY1JlcGx5Ei8KBGNvZGUYASAB",
          "KA4yIS5Zb1lvLll1VG9vQWlGb29kUGIuVjEuU3RhdHVzQ29kZRILCgNtc2cY",
          "AiABKAkinwEKD0dldFZlcnNpb25SZXBseRIyCgZzdGF0dXMYASABKAsyIi5Z",
          "b1lvLll1VG9vQWlGb29kUGIuVjEuUHVibGljUmVwbHkSDgoGc2RrVmVyGAIg",
          "ASgJEhgKEGlkZW50aWZ5TW9kZWxWZXIYAyABKAkSGAoQbGVhcm5pbmdNb2Rl",
          "bFZlchgEIAEoCRIUCgxjYW1lcmFMaWJWZXIYBSABKAkiPAoMU2hvcEJhc2VJ",
          "bmZvEgwKBG5hbWUYASABKAkSDwoHY29udGFjdBgCIAEoCRINCgVwaG9uZRgD",
          "IAEoCSJWCg5BY3RpdmF0ZVBhcmFtcxINCgVjZEtleRgBIAEoCRI1CghzaG9w",
          "SW5mbxgCIAEoCzIjLllvWW8uWXVUb29BaUZvb2RQYi5WMS5TaG9wQmFzZUlu",
          "Zm8i0AEKEkdldERldmljZUluZm9SZXBseRIyCgZzdGF0dXMYASABKAsyIi5Z",
          "b1lvLll1VG9vQWlGb29kUGIuVjEuUHVibGljUmVwbHkSCgoCc24YAiABKAkS",
          "EAoIc2hvcENvZGUYAyABKAkSOwoMYWN0aXZhdGVJbmZvGAQgASgLMiUuWW9Z",
          "by5ZdVRvb0FpRm9vZFBiLlYxLkFjdGl2YXRlUGFyYW1zEhoKEmFjdGl2YXRl",
          "RXhwaXJlRGF0ZRgFIAEoBBIPCgdkaXlMb2dvGAYgASgJIikKC1BsdUJhc2VJ",
          "bmZvEgwKBGNvZGUYASABKAkSDAoEbmFtZRgCIAEoCSKCAQoKVGFyZ2V0SW5m",
          "bxIKCgJpZBgBIAEoAxIJCgF4GAIgASgFEgkKAXkYAyABKAUSDQoFd2lkdGgY",
          "BCABKAUSDgoGaGVpZ2h0GAUgASgFEjMKB3BsdUxpc3QYBiADKAsyIi5Zb1lv",
          "Lll1VG9vQWlGb29kUGIuVjEuUGx1QmFzZUluZm8ioAEKGExpc3RlbkFpTWF0",
          "Y2hSZXN1bHRSZXBseRIyCgZzdGF0dXMYASABKAsyIi5Zb1lvLll1VG9vQWlG",
          "b29kUGIuVjEuUHVibGljUmVwbHkSCgoCaWQYAiABKAMSDQoFaW1hZ2UYAyAB",
          "KAwSNQoKdGFyZ2V0TGlzdBgEIAMoCzIhLllvWW8uWXVUb29BaUZvb2RQYi5W",
          "MS5UYXJnZXRJbmZvIk8KFEFpTWF0Y2hDb250cm9sUGFyYW1zEjcKBG1vZGUY",
          "ASABKA4yKS5Zb1lvLll1VG9vQWlGb29kUGIuVjEuQWlNYXRjaENvbnRyb2xN",
          "b2RlIpUBCgxBaU1hcmtQYXJhbXMSEQoJYWlNYXRjaElEGAEgASgDEhAKCHRh",
          "cmdldElEGAIgASgDEi8KA3BsdRgDIAEoCzIiLllvWW8uWXVUb29BaUZvb2RQ",
          "Yi5WMS5QbHVCYXNlSW5mbxIvCgRtb2RlGAQgASgOMiEuWW9Zby5ZdVRvb0Fp",
          "Rm9vZFBiLlYxLkFpTWFya01vZGUiaAoVTGVhcm5EYXRhRXhwb3J0UGFyYW1z",
          "EjcKBG1vZGUYASABKA4yKS5Zb1lvLll1VG9vQWlGb29kUGIuVjEuTGVhcm5E",
          "YXRhRXhwb3JNb2RlEhYKDmxhc3RFeHBvcnRUaW1lGAIgASgDInAKFExlYXJu",
          "RGF0YUV4cG9ydFJlcGx5EjIKBnN0YXR1cxgBIAEoCzIiLllvWW8uWXVUb29B",
          "aUZvb2RQYi5WMS5QdWJsaWNSZXBseRIMCgRkYXRhGAIgASgMEhYKDmN1cnJF",
          "eHBvcnRUaW1lGAMgASgDIl8KFUxlYXJuRGF0YUltcG9ydFBhcmFtcxI4CgRt",
          "b2RlGAEgASgOMiouWW9Zby5ZdVRvb0FpRm9vZFBiLlYxLkxlYXJuRGF0YUlt",
          "cG9ydE1vZGUSDAoEZGF0YRgCIAEoDCIqChNQbHVEYXRhRGVsZXRlUGFyYW1z",
          "EhMKC3BsdUNvZGVMaXN0GAEgAygJImAKDVBsdVN0YXR1c0luZm8SLwoDcGx1",
          "GAEgASgLMiIuWW9Zby5ZdVRvb0FpRm9vZFBiLlYxLlBsdUJhc2VJbmZvEg4K",
          "BmlzU2FsZRgCIAEoCBIOCgZpc0xvY2sYAyABKAgiUgoTUGx1RGF0YVVwZGF0",
          "ZVBhcmFtcxI7Cg1wbHVTdGF0dXNMaXN0GAEgAygLMiQuWW9Zby5ZdVRvb0Fp",
          "Rm9vZFBiLlYxLlBsdVN0YXR1c0luZm8iKQoSUGx1RmVhdFF1ZXJ5UGFyYW1z",
          "EhMKC3BsdUNvZGVMaXN0GAEgAygJIjUKC1BsdUZlYXRJbmZvEg8KB2ZlYXRO",
          "dW0YASABKAQSFQoNaW1hZ2VQYXRoTGlzdBgCIAMoCSLaAQoRUGx1RmVhdFF1",
          "ZXJ5UmVwbHkSMgoGc3RhdHVzGAEgASgLMiIuWW9Zby5ZdVRvb0FpRm9vZFBi",
          "LlYxLlB1YmxpY1JlcGx5EkAKBGRhdGEYAiADKAsyMi5Zb1lvLll1VG9vQWlG",
          "b29kUGIuVjEuUGx1RmVhdFF1ZXJ5UmVwbHkuRGF0YUVudHJ5Gk8KCURhdGFF",
          "bnRyeRILCgNrZXkYASABKAkSMQoFdmFsdWUYAiABKAsyIi5Zb1lvLll1VG9v",
          "QWlGb29kUGIuVjEuUGx1RmVhdEluZm86AjgBIiYKCkNhbWVyYUluZm8SCgoC",
          "aWQYASABKAkSDAoEbmFtZRgCIAEoCSKRAQoSR2V0Q2FtZXJhTGlzdFJlcGx5",
          "EjIKBnN0YXR1cxgBIAEoCzIiLllvWW8uWXVUb29BaUZvb2RQYi5WMS5QdWJs",
          "aWNSZXBseRIQCghjYW1lcmFJRBgCIAEoCRI1CgpjYW1lcmFMaXN0GAMgAygL",
          "MiEuWW9Zby5ZdVRvb0FpRm9vZFBiLlYxLkNhbWVyYUluZm8iJAoQT3BlbkNh",
          "bWVyYVBhcmFtcxIQCghjYW1lcmFJRBgBIAEoCSqUBwoKU3RhdHVzQ29kZRIO",
          "CgpFcnJVbmtub3duEAASCwoHU3VjY2VzcxABEg0KCUVyclBhcmFtcxACEhEK",
          "DUVyck5vdFN1cHBvcnQQAxIOCgpFcnJOZXR3b3JrEAQSEQoNRXJyU3lzdGVt",
          "VGltZRAFEg0KCUVyckNhbWVyYRAGEhsKFkVyck1hY2hpbmVDb2RlTm90Rm91",
          "bmQQ6AcSGgoVRXJyTWFjaGluZVBDSU5vdEZvdW5kEOkHEhkKFEVyck1hY2hp",
          "bmVHZXRWZXJzaW9uEOoHEhMKDkVyck5vdEFjdGl2YXRlENwLEhYKEUVyckFj",
          "dGl2YXRlRmFpbGVkEN0LEhcKEkVyckFjdGl2YXRlRXhwaXJlZBDeCxIWChFF",
          "cnJBY3RpdmF0ZUZyb3plbhDfCxIXChJFcnJBY3RpdmF0ZVVua25vd24Q4AsS",
          "HAoXRXJySWRlbnRpZnlNb2RlbE5vdExvYWQQ0A8SHAoXRXJySWRlbnRpZnlN",
          "b2RlbE5vdEluaXQQ0Q8SHAoXRXJySWRlbnRpZnlNb2RlbFByb2Nlc3MQ0g8S",
          "GwoWRXJySWRlbnRpZnlNb2RlbFBhcmFtcxDTDxIbChZFcnJJZGVudGlmeU1v",
          "ZGVsTWVtb3J5ENQPEhkKFEVycklkZW50aWZ5TW9kZWxEYXRhENUPEh4KGUVy",
          "cklkZW50aWZ5TW9kZWxDYWxsTG9naWMQ1g8SGQoURXJySWRlbnRpZnlNb2Rl",
          "bEZpbGUQ1w8SHQoYRXJySWRlbnRpZnlNb2RlbEtleUVtcHR5ENgPEhkKFEVy",
          "ckxlYXJuTW9kZWxOb3RMb2FkEMQTEhkKFEVyckxlYXJuTW9kZWxOb3RJbml0",
          "EMUTEhgKE0VyckxlYXJuTW9kZWxQYXJhbXMQxhMSGAoTRXJyTGVhcm5Nb2Rl",
          "bE1lbW9yeRDHExIWChFFcnJMZWFybk1vZGVsRGF0YRDIExIWChFFcnJMZWFy",
          "bk1vZGVsRmlsZRDJExIbChZFcnJMZWFybk1vZGVsRmlsZUVtcHR5EMoTEiUK",
          "IEVyckxlYXJuTW9kZURhdGFFeHBvcnROb3RTdXBwb3J0EMsTEiUKIEVyckxl",
          "YXJuTW9kZURhdGFJbXBvcnROb3RTdXBwb3J0EMwTEh0KGEVyckFpTWF0Y2hS",
          "ZWNvcmROb3RGb3VuZBC4FxIdChhFcnJBaU1hdGNoVGFyZ2V0Tm90Rm91bmQQ",
          "uRcqKQoSQWlNYXRjaENvbnRyb2xNb2RlEggKBFN0b3AQABIJCgVTdGFydBAB",
          "KjkKCkFpTWFya01vZGUSCgoGT3V0cHV0EAASCgoGU2VhcmNoEAESCAoERmFz",
          "dBACEgkKBVN0dWR5EAMqSAoSTGVhcm5EYXRhRXhwb3JNb2RlEg0KCUFsbEV4",
          "cG9ydBAAEhEKDU5ld0ZlYXRFeHBvcnQQARIQCgxOZXdQbHVFeHBvcnQQAipJ",
          "ChNMZWFybkRhdGFJbXBvcnRNb2RlEg0KCUFsbEltcG9ydBAAEhAKDE5ld1Bs",
          "dUltcG9ydBABEhEKDU5ld0ZlYXRJbXBvcnQQAkJBChdsaW5rLnlveW8ueXV0",
          "b29haWZvb2RwYlABWg8uO3l1dG9vYWlmb29kcGKqAhJZb1lvLll1VG9vQWlG",
          "b29kUGJiBnByb3RvMw=="));
    // The empty FileDescriptor array means this schema is built with no other descriptors as
    // dependencies. The trailing null in PluFeatQueryReply's entry is the nested slot for its map
    // field's entry message, which has no C# class of its own. Messages are looked up by index,
    // EmptyParams at 0, so inserting a type here shifts every later index.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::EvdaRen.ZalvaVel.StatusCode), typeof(global::EvdaRen.ZalvaVel.AiMatchControlMode), typeof(global::EvdaRen.ZalvaVel.AiMarkMode), typeof(global::EvdaRen.ZalvaVel.LearnDataExporMode), typeof(global::EvdaRen.ZalvaVel.LearnDataImportMode), }, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.EmptyParams), global::EvdaRen.ZalvaVel.EmptyParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.PublicReply), global::EvdaRen.ZalvaVel.PublicReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.GetVersionReply), global::EvdaRen.ZalvaVel.GetVersionReply.Parser, new[]{ "Status", "SdkVer", "IdentifyModelVer", "LearningModelVer", "CameraLibVer" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.ShopBaseInfo), global::EvdaRen.ZalvaVel.ShopBaseInfo.Parser, new[]{ "Name", "Contact", "Phone" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.ActivateParams), global::EvdaRen.ZalvaVel.ActivateParams.Parser, new[]{ "CdKey", "ShopInfo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.GetDeviceInfoReply), global::EvdaRen.ZalvaVel.GetDeviceInfoReply.Parser, new[]{ "Status", "Sn", "ShopCode", "ActivateInfo", "ActivateExpireDate", "DiyLogo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.PluBaseInfo), global::EvdaRen.ZalvaVel.PluBaseInfo.Parser, new[]{ "Code", "Name" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.TargetInfo), global::EvdaRen.ZalvaVel.TargetInfo.Parser, new[]{ "Id", "X", "Y", "Width", "Height", "PluList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.ListenAiMatchResultReply), global::EvdaRen.ZalvaVel.ListenAiMatchResultReply.Parser, new[]{ "Status", "Id", "Image", "TargetList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.AiMatchControlParams), global::EvdaRen.ZalvaVel.AiMatchControlParams.Parser, new[]{ "Mode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.AiMarkParams), global::EvdaRen.ZalvaVel.AiMarkParams.Parser, new[]{ "AiMatchID", "TargetID", "Plu", "Mode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.LearnDataExportParams), global::EvdaRen.ZalvaVel.LearnDataExportParams.Parser, new[]{ "Mode", "LastExportTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.LearnDataExportReply), global::EvdaRen.ZalvaVel.LearnDataExportReply.Parser, new[]{ "Status", "Data", "CurrExportTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.LearnDataImportParams), global::EvdaRen.ZalvaVel.LearnDataImportParams.Parser, new[]{ "Mode", "Data" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.PluDataDeleteParams), global::EvdaRen.ZalvaVel.PluDataDeleteParams.Parser, new[]{ "PluCodeList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.PluStatusInfo), global::EvdaRen.ZalvaVel.PluStatusInfo.Parser, new[]{ "Plu", "IsSale", "IsLock" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.PluDataUpdateParams), global::EvdaRen.ZalvaVel.PluDataUpdateParams.Parser, new[]{ "PluStatusList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.PluFeatQueryParams), global::EvdaRen.ZalvaVel.PluFeatQueryParams.Parser, new[]{ "PluCodeList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.PluFeatInfo), global::EvdaRen.ZalvaVel.PluFeatInfo.Parser, new[]{ "FeatNum", "ImagePathList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.PluFeatQueryReply), global::EvdaRen.ZalvaVel.PluFeatQueryReply.Parser, new[]{ "Status", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.CameraInfo), global::EvdaRen.ZalvaVel.CameraInfo.Parser, new[]{ "Id", "Name" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.GetCameraListReply), global::EvdaRen.ZalvaVel.GetCameraListReply.Parser, new[]{ "Status", "CameraID", "CameraList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EvdaRen.ZalvaVel.OpenCameraParams), global::EvdaRen.ZalvaVel.OpenCameraParams.Parser, new[]{ "CameraID" }, null, null, null, null)
        }));
  }
  #endregion

}
#region Messages
/// <summary>
///空参数，用于有些接口需要参数占位的
/// </summary>
public sealed partial class EmptyParams : pb::IMessage<EmptyParams>
    , pb::IBufferMessage
{
  /// <summary>
  /// The parser creates a fresh EmptyParams through this factory for each parse, so parsed
  /// instances never share state.
  /// </summary>
  private static readonly pb::MessageParser<EmptyParams> _parser = new pb::MessageParser<EmptyParams>(() => new EmptyParams());
  /// <summary>
  /// Because the message declares no fields, every field read from the wire lands here. It stays
  /// null until an unknown field is parsed or merged in, and the methods below treat null as an
  /// empty set.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  public static pb::MessageParser<EmptyParams> Parser { get { return _parser; } }

  /// <summary>
  /// Index 0 must match this message's position in the MessageTypes list built by the static
  /// constructor.
  /// </summary>
  public static pbr::MessageDescriptor Descriptor {
    get { return global::EvdaRen.ZalvaVel.CyraTroAiFoodDefineReflection.Descriptor.MessageTypes[0]; }
  }

  /// <summary>
  /// Explicit implementation so code holding only an IMessage still reaches the same static
  /// descriptor.
  /// </summary>
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Calls the partial hook so another part of this partial class can add setup. If no part
  /// implements the hook, the call does nothing.
  /// </summary>
  public EmptyParams() {
    OnConstruction();
  }

  partial void OnConstruction();

  /// <summary>
  /// Clones the unknown-field set instead of sharing it, so later merges into the copy do not reach
  /// the original.
  /// </summary>
  public EmptyParams(EmptyParams other) : this() {
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// Deep copy through the copy constructor; the result equals this instance until either one is
  /// changed.
  /// </summary>
  public EmptyParams Clone() {
    return new EmptyParams(this);
  }

  /// <summary>
  /// Any object that is not an EmptyParams becomes null through the as-cast, and the typed overload
  /// then returns false.
  /// </summary>
  public override bool Equals(object other) {
    return Equals(other as EmptyParams);
  }

  /// <summary>
  /// Null gives false and the same reference gives true. Otherwise only the unknown fields are
  /// compared. The static object.Equals treats two null sets as equal, so two freshly constructed
  /// instances compare equal.
  /// </summary>
  public bool Equals(EmptyParams other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Starts at 1 and mixes in the unknown-field hash only when the set exists. An instance with no
  /// unknown fields always hashes to 1, which agrees with Equals treating all such instances as
  /// equal.
  /// </summary>
  public override int GetHashCode() {
    int hash = 1;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  /// <summary>
  /// Renders the message through the library's diagnostic JSON formatter, meant for logs and
  /// debugging rather than for a wire format.
  /// </summary>
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Routes through the buffer-based writer, which ends in InternalWriteTo below.
  /// </summary>
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  /// <summary>
  /// Only unknown fields are written back out. An instance with none produces zero bytes on the
  /// wire, so a received unknown field survives being forwarded.
  /// </summary>
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Must report exactly the byte count InternalWriteTo emits: 0 when no unknown fields exist,
  /// otherwise the unknown set's own size. A mismatch would misframe the message when it is nested
  /// or length-prefixed.
  /// </summary>
  public int CalculateSize() {
    int size = 0;
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// A null source is ignored rather than throwing. Otherwise the source's unknown fields are added
  /// to this instance's set, which is created if it was null.
  /// </summary>
  public void MergeFrom(EmptyParams other) {
    if (other == null) {
      return;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Parsing goes through the buffer-based reader and ends in InternalMergeFrom below.
  /// </summary>
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Reads tags until ReadTag returns 0, which marks the end of the input. Each tag and its value
  /// are kept whole in the unknown-field set, so a sender that adds fields to this message does not
  /// lose data when it passes through here.
  /// </summary>
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      // MergeFieldFrom consumes the value that follows the tag just read. Without this call the
      // loop would misread the value bytes as the next tag.
      _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
    }
  }

}
#endregion
}
#endregion
