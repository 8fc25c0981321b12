/*
 * Converts a network HotTimeInfo into a client record with its code, the d string and three
 * values. Its start and end times are built by adding the s and e second counts to the Unix epoch
 * in UTC.
 */
using System;

public class RecvHotTimeInfo
{
    public long code;
    public string dd1 = string.Empty;
    public DateTime durStart;
    public DateTime durEnd;
    public long hottimeValue1;
    public long hottimeValue2;
    public long hottimeValue3; 
    
    public RecvHotTimeInfo(HotTimeInfo info)
    {
        code = info.c;
        dd1 = info.d;

        DateTime temp_dataTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        durStart = temp_dataTime.AddSeconds(info.s);
        durEnd = temp_dataTime.AddSeconds(info.e);

        hottimeValue1 = info.v1;
        hottimeValue2 = info.v2;
        hottimeValue3 = info.v3;
    }
}
