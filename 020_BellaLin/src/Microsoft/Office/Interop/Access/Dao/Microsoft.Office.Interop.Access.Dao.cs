/*
 * Declares the DAO COM interfaces that DAOCommunicator calls: the engine, its workspaces,
 * databases, property collections and properties, plus the data type codes used when creating a
 * property. Each type carries TypeIdentifier, so it is treated as equivalent to the same-named
 * type in the interop library. Interface members are bound by vtable position, and placeholder
 * methods hold the slots of members not declared here. Calls go from the engine to Workspaces[0],
 * OpenDatabase, Database.Properties and then Property, or straight from the engine to
 * CompactDatabase.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Access.Dao;

/// <summary>
/// Values are passed unchanged as the type code of a new DAO property through
/// Database.CreateProperty, so each member must keep its number.
/// </summary>
[Guid("A692012E-5124-3B74-8929-14ECB6AA5D57")]
[TypeIdentifier("4ac9e1da-5bad-4ac7-86e3-24f4cdceca28", "Microsoft.Office.Interop.Access.Dao.DataTypeEnum")]
public enum DataTypeEnum
{
    dbBoolean = 1,
    dbByte = 2,
    dbInteger = 3,
    dbLong = 4,
    dbCurrency = 5,
    dbSingle = 6,
    dbDouble = 7,
    dbDate = 8,
    dbBinary = 9,
    dbText = 10,
    dbLongBinary = 11,
    dbMemo = 12,
    dbGUID = 15,
    dbBigInt = 16,
    dbVarBinary = 17,
    dbChar = 18,
    dbNumeric = 19,
    dbDecimal = 20,
    dbFloat = 21,
    dbTime = 22,
    dbTimeStamp = 23,
    dbDateTimeExtended = 26,
    dbAttachment = 101,
    dbComplexByte = 102,
    dbComplexInteger = 103,
    dbComplexLong = 104,
    dbComplexSingle = 105,
    dbComplexDouble = 106,
    dbComplexGUID = 107,
    dbComplexDecimal = 108,
    dbComplexText = 109,
}

[Guid("00000071-0000-0010-8000-00AA006D2EA4")]
[ComImport]
[DefaultMember("TableDefs")]
[TypeIdentifier]
public interface Database : _DAO
{
    /// <summary>
    /// The getter is a COM call made on every access, so each daoDB.Properties[i] inside a loop
    /// fetches the collection again.
    /// </summary>
    [DispId(10)]
    Properties Properties
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get;
    }

    /// <summary>
    /// Reserves the vtable slots of nine Database members not declared here, so TableDefs, Close
    /// and CreateProperty keep their real slot positions. Removing or resizing a gap would send
    /// calls to the wrong COM method.
    /// </summary>
    [SpecialName]
    void _VtblGap1_9();

    [DispId(0)]
    TableDefs TableDefs
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get;
    }

    [SpecialName]
    void _VtblGap2_4();

    /// <summary>
    /// DAOCommunicator calls this in every finally block after opening a database.
    /// </summary>
    [DispId(1610809358)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Close();

    [SpecialName]
    void _VtblGap3_2();

    /// <summary>
    /// All four arguments marshal as VARIANT and may be omitted from C#. DAOCommunicator passes the
    /// name, a boxed DataTypeEnum and the value, and leaves DDL out.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809361)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Property CreateProperty(
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object Name,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object Type,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object Value,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object DDL);
}

[Guid("00000029-0000-0010-8000-00AA006D2EA4")]
[ComImport]
[TypeIdentifier]
public interface Properties : _DynaCollection
{
    /// <summary>
    /// Count is a short, so it is widened to int when DAOCommunicator stores it.
    /// </summary>
    [DispId(1610743808)]
    short Count
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)]
        get;
    }

    [SpecialName]
    void _VtblGap1_2();

    /// <summary>
    /// The argument is marshalled as IDispatch; it takes the Property returned by CreateProperty.
    /// </summary>
    [DispId(1610809344)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Append(
        [In] [MarshalAs(UnmanagedType.IDispatch)]
        object Object);

    [SpecialName]
    void _VtblGap2_1();

    /// <summary>
    /// The key is an object marshalled as VARIANT, so a position can be used, as the loops in
    /// DAOCommunicator pass, or a property name.
    /// </summary>
    [DispId(0)]
    Property this[
        [In] [MarshalAs(UnmanagedType.Struct)]
        object Item]
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get;
    }
}

[Guid("00000027-0000-0010-8000-00AA006D2EA4")]
[DefaultMember("Value")]
[ComImport]
[TypeIdentifier]
public interface Property : _DAO
{
    [SpecialName]
    void _VtblGap1_1();

    /// <summary>
    /// Typed as object because a property can hold a value of any DataTypeEnum type. Reads and
    /// writes both go through VARIANT marshalling.
    /// </summary>
    [DispId(0)]
    object Value
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [param: In]
        [param: MarshalAs(UnmanagedType.Struct)]
        set;
    }

    /// <summary>
    /// Returned as a BSTR string, which DAOCommunicator compares with == against the requested
    /// name.
    /// </summary>
    [DispId(1610809346)]
    string Name
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        [return: MarshalAs(UnmanagedType.BStr)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        [param: In]
        [param: MarshalAs(UnmanagedType.BStr)]
        set;
    }
}

[DefaultMember("Databases")]
[Guid("00000039-0000-0010-8000-00AA006D2EA4")]
[ComImport]
[TypeIdentifier]
public interface Workspace : _DAO
{
    /// <summary>
    /// Like the other gap methods, it keeps the declared members below on their real vtable slots.
    /// </summary>
    [SpecialName]
    void _VtblGap1_8();

    [DispId(0)]
    Databases Databases
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get;
    }

    [SpecialName]
    void _VtblGap2_6();

    /// <summary>
    /// Only Name is required. TryOpenDaoDatabase omits the other three arguments.
    /// </summary>
    [DispId(1610809358)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Database OpenDatabase(
        [In] [MarshalAs(UnmanagedType.BStr)] string Name,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object Options,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object ReadOnly,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object Connect);

    [DispId(1610809359)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Database CreateDatabase(
        [In] [MarshalAs(UnmanagedType.BStr)] string Name,
        [In] [MarshalAs(UnmanagedType.BStr)] string Connect,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object Option);
}

[Guid("0000003B-0000-0010-8000-00AA006D2EA4")]
[ComImport]
[TypeIdentifier]
public interface Workspaces : _DynaCollection
{
    [SpecialName]
    void _VtblGap1_5();

    /// <summary>
    /// DAOCommunicator passes 0 here to get the first workspace.
    /// </summary>
    [DispId(0)]
    Workspace this[
        [In] [MarshalAs(UnmanagedType.Struct)]
        object Item]
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get;
    }
}

/// <summary>
/// The engine is cast to this interface to reach CompactDatabase; Workspaces is its default member.
/// </summary>
[Guid("00000021-0000-0010-8000-00AA006D2EA4")]
[DefaultMember("Workspaces")]
[ComImport]
[TypeIdentifier]
public interface _DBEngine : _DAO
{
    [SpecialName]
    void _VtblGap1_8();

    [DispId(0)]
    Workspaces Workspaces
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get;
    }

    [SpecialName]
    void _VtblGap2_2();

    /// <summary>
    /// Only the source and destination names are required; locale and options may be omitted, as
    /// RepairDatabase does.
    /// </summary>
    [DispId(1610809354)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void CompactDatabase(
        [In] [MarshalAs(UnmanagedType.BStr)] string SrcName,
        [In] [MarshalAs(UnmanagedType.BStr)] string DstName,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object DstLocale,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object Options,
        [In] [Optional] [MarshalAs(UnmanagedType.Struct)]
        object SrcLocale);
}
