/// <summary>
/// The race control buttons: drift press and release, accelerate, turn (1 right, -1 left, 0
/// none) and pause.
/// </summary>
public interface IRaceLinklayer
{
    void OnClickStartDirft();

    void OnClickEndDirft();

    void OnClickAcc();

    void OnClickCarTurn(int dir);

    void OnClickPause();
}
