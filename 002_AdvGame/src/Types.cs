using System;
using System.Reflection;

#region JsonOptions

public enum DCAccountType
{
    DC_Anonymous,
    DC_Registered,
    DC_SianWeibo,
    DC_QQ,
    DC_TencentWeibo,
    DC_ND91,
    DC_Type1,
    DC_Type2,
    DC_Type3,
    DC_Type4,
    DC_Type5,
    DC_Type6,
    DC_Type7,
    DC_Type8,
    DC_Type9,
    DC_Type10
}


public enum DCReportMode
{
    /// <summary>
    /// Numbering starts at 1, so default(DCReportMode) is 0, which matches no member.
    /// </summary>
    DC_DEFAULT = 1,
    DC_AFTER_LOGIN = 2,
}

public enum DCTaskType
{
    /// <summary>
    /// Values are explicit, 1 to 6, so zero is again not a member.
    /// </summary>
    DC_GuideLine = 1,           /**< 引导任务。 */
    DC_MainLine = 2,			/**< 主线任务。 */
    DC_BranchLine = 3,			/**< 支线任务。 */
    DC_Daily = 4,				/**< 日常任务。 */
    DC_Activity = 5,			/**< 活动任务。 */
    DC_Other = 6,				/**< 其他任务。 */
}

public enum DCGender
{
    DC_UNKNOWN,         /**< 未知性别。 */
    DC_MALE,            /**< 男性。 */
    DC_FEMALE,          /**< 女性。 */
} 
#endregion

#if false // copies of LitJson's own types, which come from the LitJson package
#region Lit

internal delegate object ImporterFunc (object input);
public delegate TValue ImporterFunc<TJson,TValue> (TJson input);

internal struct PropertyMetadata
{
    public MemberInfo Info;
    public bool       IsField;
    public Type       Type;
}


internal enum Condition
{
    InArray,
    InObject,
    NotAProperty,
    Property,
    Value
}

internal delegate void ExporterFunc (object obj, JsonWriter writer);
public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

public delegate IJsonWrapper WrapperFactory ();

#endregion
#endif

// 服务器状态
public enum ServerStatus : int
{
    /// <summary>
    /// Open, Busy and New take 1, 2 and 3 implicitly, so inserting a member shifts them.
    /// </summary>
    Maintain = 0,           // 维护
    Open,                   // 开启
    Busy,                   // 繁忙
    New,                    // 新
}
