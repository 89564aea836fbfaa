/*
 * Passes a payment amount to the current Android activity's PayInfo method, looking the activity
 * up again on every call.
 */
using UnityEngine;
public class PayInterfaceTool : Singleton<PayInterfaceTool>
{
    public PayInterfaceTool()
    {


    }

    public void PayInfo(int money)
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("PayInfo", money);
    }

}
