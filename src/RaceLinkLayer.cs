/*
 * Implements the race control callbacks by writing each button press to the error log; nothing
 * else happens.
 */
using UnityEngine;

public class RaceLinklayer : IRaceLinklayer
{
    public void OnClickStartDirft()
    {
        Debug.LogError("【按下漂移键】");
    }
    public void OnClickEndDirft()
    {
        Debug.LogError("【抬起漂移键】");
    }
    public void OnClickAcc()
    {
        Debug.LogError("【抬起加速键】");
    }
    public void OnClickCarTurn(int i)
    {
        // Direction code: 1 is right, -1 is left, and any other value means no turn.
        if (i == 1)
        {
            Debug.LogError("【右转】");
        }
        else if (i == -1)
        {
            Debug.LogError("【左转】");
        }
        else
        {
            Debug.LogError("【不转了】");
        }
    }
    public void OnClickPause()
    {
        Debug.LogError("【按下暂停】");
    }
}
