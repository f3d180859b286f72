/// <summary>
/// 公告数据
/// </summary>
public interface INoticeVO
{
    string content { get; set; }
}
