/// <summary>
/// Specifies the data type of the MAPI property.<br/>
/// Use only numeric values when calling this enumerator through WMailItem.Fields property.
/// </summary>
public enum EnumMAPIPropDataTypes
{

    /// <summary>
    /// (0x0000) Unspecified type. MAPI property interface implementations accept PT_UNSPECIFIED so that clients can open properties as a stream (IStream). Clients calling IMAPIProp::OpenProperty must set the ulPropTag parameter to the desired data type and the ulFlags parameter to the "and" bitwise of MAPI_CREATE and MAPI_MODIFY. If the requested property already exists, the existing type rather than the requested type is used to open the stream.
    /// </summary>
    PT_UNSPECIFIED = 0x0000,

    /// <summary>
    /// (0x0001) Null property (used as a placeholder). In addition, some MAPI methods can be implemented to return this type to avoid the use of error values.
    /// </summary>
    PT_NULL = 0x0001,

    /// <summary>
    /// (0x0002) 16-bit signed integer (signed short).
    /// </summary>
    PT_I2 = 0x0002,

    /// <summary>
    /// (0x0003) 32-bit signed integer (signed long).
    /// </summary>
    PT_I4 = 0x0003,

    /// <summary>
    /// (0x0004) 4-byte floating point.
    /// </summary>
    PT_R4 = 0x0004,

    /// <summary>
    /// (0x0005) Floating point double (double or Double). 8-byte real (LONGLONG).
    /// </summary>
    PT_R8 = 0x0005,

    /// <summary>
    /// (0x0006) Signed 64-bit integer (CURRENCY). Only valid in certain MAPI interface implementations, never in client message stores.
    /// </summary>
    PT_CURRENCY = 0x0006,

    /// <summary>
    /// (0x0007) Application-time floating point (double or Double). Only valid in certain MAPI interface implementations, never in client message stores.
    /// </summary>
    PT_APPTIME = 0x0007,

    /// <summary>
    /// (0x000A) 32-bit error value.
    /// </summary>
    PT_ERROR = 0x000A,

    /// <summary>
    /// (0x000B) 16-bit Boolean (non-zero TRUE).
    /// </summary>
    PT_BOOLEAN = 0x000B,

    /// <summary>
    /// (0x000D) Embedded object in a property.
    /// </summary>
    PT_OBJECT = 0x000D,

    /// <summary>
    /// (0x0014) Signed 64-bit integer (int64).
    /// </summary>
    PT_I8 = 0x0014,

    /// <summary>
    /// (0x001F) Null-terminated 16-bit Unicode string.<br/>
    /// In ANSI MAPI for Microsoft Windows 95, and Microsoft Windows 98, values of this type must implement something other than mapibase::ComputeValueOffsets to maintain 32-bit alignment.<br/>
    /// This type has a corresponding multiple value type, that is not sequential from this type (see MAPI constants list).
    /// </summary>
    PT_UNICODE = 0x001F,

    /// <summary>
    /// (0x0040) 64-bit integer (number of 100-nanosecond units since 1 Jan 1601).
    /// </summary>
    PT_SYSTIME = 0x0040,

    /// <summary>
    /// (0x0048) OLE GUID.
    /// </summary>
    PT_CLSID = 0x0048,

    /// <summary>
    /// (0x0102) Binary data in blocks of up to 64K bytes.<br/>
    /// This type has a corresponding multiple value type, that is not sequential from this type (see MAPI constants list).
    /// </summary>
    PT_BINARY = 0x0102,

    /// <summary>
    /// (0x0002) 16-bit signed integer (signed short).
    /// </summary>
    PT_SHORT = 0x0002,

    /// <summary>
    /// (0x0003) 32-bit signed integer (signed long).
    /// </summary>
    PT_LONG = 0x0003,

    /// <summary>
    /// (0x0004) 4-byte floating point.
    /// </summary>
    PT_FLOAT = 0x0004,

    /// <summary>
    /// (0x0005) Floating point double (double or Double). 8-byte real (LONGLONG).
    /// </summary>
    PT_DOUBLE = 0x0005,

    /// <summary>
    /// (0x0014) Signed 64-bit integer (int64).
    /// </summary>
    PT_LONGLONG = 0x0014,

    /// <summary>
    /// (0x1002) Multiple values of type PT_I2.
    /// </summary>
    PT_MV_I2 = (PT_SHORT | 0x1000),

    /// <summary>
    /// (0x1003) Multiple values of type PT_I4.
    /// </summary>
    PT_MV_I4 = (PT_LONG | 0x1000),

    /// <summary>
    /// (0x1004) Multiple values of type PT_R4.
    /// </summary>
    PT_MV_R4 = (PT_FLOAT | 0x1000),

    /// <summary>
    /// (0x1005) Multiple values of type PT_R8.
    /// </summary>
    PT_MV_R8 = (PT_DOUBLE | 0x1000),

    /// <summary>
    /// (0x1006) Multiple values of type PT_CURRENCY.
    /// </summary>
    PT_MV_CURRENCY = (PT_CURRENCY | 0x1000),

    /// <summary>
    /// (0x1007) Multiple values of type PT_APPTIME.
    /// </summary>
    PT_MV_APPTIME = (PT_APPTIME | 0x1000),

    /// <summary>
    /// (0x1040) Multiple values of type PT_SYSTIME.
    /// </summary>
    PT_MV_SYSTIME = (PT_SYSTIME | 0x1000),

    /// <summary>
    /// (0x1102) Multiple values of type PT_BINARY.
    /// </summary>
    PT_MV_BINARY = (PT_BINARY | 0x1000),

    /// <summary>
    /// (101Fh) Multiple values of type PT_UNICODE.
    /// </summary>
    PT_MV_UNICODE = PT_UNICODE | 0x1000,

    /// <summary>
    /// (1048h) Multiple values of type PT_CLSID.
    /// </summary>
    PT_MV_CLSID = PT_CLSID | 0x1000,

    /// <summary>
    /// (1014h) Multiple values of type PT_I8.
    /// </summary>
    PT_MV_I8 = PT_I8 | 0x1000,

    /// <summary>
    /// (1002h) Multiple values of type PT_SHORT.
    /// </summary>
    PT_MV_SHORT = PT_SHORT | 0x1000,

    /// <summary>
    /// (1003h) Multiple values of type PT_LONG.
    /// </summary>
    PT_MV_LONG = PT_LONG | 0x1000,

    /// <summary>
    /// (1004h) Multiple values of type PT_FLOAT.
    /// </summary>
    PT_MV_FLOAT = PT_FLOAT | 0x1000,

    /// <summary>
    /// (1005h) Multiple values of type PT_DOUBLE.
    /// </summary>
    PT_MV_DOUBLE = PT_DOUBLE | 0x1000,

    /// <summary>
    /// (1014h) Multiple values of type PT_LONGLONG.
    /// </summary>
    PT_MV_LONGLONG = PT_LONGLONG | 0x1000,

    /// <summary>
    /// (100Bh) Multiple values of type PT_BOOLEAN.
    /// </summary>
    PT_MV_BOOLEAN = PT_BOOLEAN | 0x1000,

    /// <summary>
    /// (100Dh) Multiple values of type PT_OBJECT.
    /// </summary>
    PT_MV_OBJECT = PT_OBJECT | 0x1000,

    /// <summary>
    /// (1001h) Multiple values of type PT_NULL.
    /// </summary>
    PT_MV_NULL = PT_NULL | 0x1000,

    /// <summary>
    /// (100Ah) Multiple values of type PT_ERROR.
    /// </summary>
    PT_MV_ERROR = PT_ERROR | 0x1000,

    /// <summary>
    /// (1000h) Multiple values of type PT_UNSPECIFIED.
    /// </summary>
    PT_MV_UNSPECIFIED = PT_UNSPECIFIED | 0x1000
}
