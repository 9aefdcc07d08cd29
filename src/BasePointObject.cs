/// <summary>
/// 기준점 오브젝트 클래스
/// </summary>
public class BasePointObject : ObjectBase
{
     
}
