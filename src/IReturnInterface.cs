/// <summary>
/// The return target of the subjects: GameManager hands a subject's return to it, and it decides
/// what closes before the phone app is told to quit Unity. Launch implements it.
/// </summary>
public interface IReturnInterface
{
    void Return(int cate);

    void Return(int cate, string close, string open);
}
