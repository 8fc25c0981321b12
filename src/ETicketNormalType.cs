/// <summary>
/// Eight package-table ticket kinds numbered 0 to 7 in declaration order, so reordering them
/// changes their values.
/// </summary>
public enum ETicketNormalType
{
    PackageTable_2_1,
    PackageTable_2_2,
    PackageTable_2_3,
    PackageTable_3_1,
    PackageTable_3_2,
    PackageTable_4,
    PackageTable_5_1,
    PackageTable_5_2,
}
