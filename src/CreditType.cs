using UnityEngine;
using UI;

/// <summary>
/// credits type enumeration
/// 片尾列表类型枚举
/// </summary>
public enum CreditType
{
    Title,
    SingleColumn,
    TwoColumns,
    Image,
    EmptySpace
}
