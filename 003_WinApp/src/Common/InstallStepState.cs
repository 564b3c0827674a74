namespace WinApp.Common;

/// <summary>
/// 步骤状态(步骤值: 1未设置;2进行中;3已完成)
/// </summary>
public enum InstallStepState
{
    /// <summary>
    /// States start at one, so a default zero matches no state.
    /// </summary>
    NotSet = 1,
    Active = 2,
    AlreadySet = 3,
    Error = 4,
    Cancel = 5,
}
