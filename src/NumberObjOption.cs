/// <summary>
/// 数字表示のオプション
/// </summary>
public class NumberObjOption
{
}
