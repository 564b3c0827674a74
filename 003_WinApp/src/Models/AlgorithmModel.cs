namespace WinApp.Models
{
    /// <summary>
    /// 识别算法模型选项
    /// </summary>
    public class AlgorithmModel
    {
    }
}
