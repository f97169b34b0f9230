// A plain stand-in for the Android side: the pay SDK, under its Java name. Nothing is charged; every
// charge is answered with the status below, "0" (unpaid).
using System;
using com.unity3d.player;

namespace buycoms.quavevel
{
    public class BuyAnkleAcademic
    {
        /// <summary>The status of every answer: "0", unpaid. Only a test's own call sets "1" (paid).</summary>
        public static string status = "0";
        public static string handleName;

        public static void onCreate(Activity activity) { Console.WriteLine("[Android] pay SDK ready"); }

        public static void setHandleName(string name)
        {
            handleName = name;
            Console.WriteLine("[Android] pay results go to " + name);
        }

        public static void doCharge(int payid) { doCharge(payid, ""); }

        public static void doCharge(int payid, string payStr)
        {
            Console.WriteLine("[Android] charge " + payid + " " + payStr + ": status " + status);
            UnityPlayer.UnitySendMessage(handleName, "handleResult", status + "," + payid + "," + payStr);
        }
    }
}
