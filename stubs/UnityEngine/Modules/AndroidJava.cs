// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass, the phone's Java side: every call is logged ("java: ...") and does nothing (ads show nothing); a purchase (`startbuy`) always answers unpaid.
//
// How a purchase answers: the game calls the activity's `startbuy(pid)` (UIData.buyshow); on the
// next frame this side answers as the Java pay SDK would through UnitySendMessage, by sending
// `PayResultFail(pid)` to the game's BuyCallBackManager object (the object of that name, else the
// object holding a BuyCallBackManager). Nothing here ever answers "paid": a paid result can only
// come from a test calling the game's own success callback (UIData.buysuccess(pid) or
// BuyCallBackManager.PayResultSucceed) itself.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            JavaSide.Called(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            JavaSide.Called(methodName, args);
            return JavaSide.Nothing<ReturnType>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaSide.Called(methodName, args);
        }

        // UnityPlayer.currentActivity is the game's activity; any other field is empty.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            JavaSide.Called(fieldName, null);
            if (fieldName == "currentActivity" && m_ClassName == "com.unity3d.player.UnityPlayer" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            return JavaSide.Nothing<FieldType>();
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    internal static class JavaSide
    {
        internal const string PayReceiver = "BuyCallBackManager";

        internal const string PayFailed = "PayResultFail";

        internal static void Called(string method, object[] args)
        {
            StringBuilder line = new StringBuilder("java: ").Append(method).Append('(');
            for (int i = 0; args != null && i < args.Length; i++)
            {
                line.Append(i > 0 ? ", " : "").Append(args[i] is AndroidJavaObject ? "<object>" : Convert.ToString(args[i], System.Globalization.CultureInfo.InvariantCulture));
            }
            Debug.Log(line.Append(')').ToString());
            if (method == "startbuy")
            {
                string pid = args != null && args.Length > 0 ? Convert.ToString(args[0], System.Globalization.CultureInfo.InvariantCulture) : "";
                JavaMessages.Post(PayReceiver, PayFailed, pid);
            }
        }

        internal static T Nothing<T>()
        {
            return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
        }
    }

    // Delivers the Java side's UnitySendMessage calls on the frame after they were made.
    internal sealed class JavaMessages : MonoBehaviour
    {
        private static JavaMessages s_Instance;

        private readonly List<string[]> m_Pending = new List<string[]>();

        internal static void Post(string objectName, string method, string arg)
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("[Java side]");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<JavaMessages>();
            }
            s_Instance.m_Pending.Add(new[] { objectName, method, arg });
        }

        private void Update()
        {
            string[][] batch = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (string[] m in batch)
            {
                GameObject target = GameObject.Find(m[0]) ?? HolderOf(m[0]);
                if (target == null)
                {
                    Debug.Log("java: UnitySendMessage(" + m[0] + ", " + m[1] + ", " + m[2] + "): no such object");
                    continue;
                }
                target.SendMessage(m[1], m[2]);
            }
        }

        private static GameObject HolderOf(string typeName)
        {
            foreach (Object o in FindObjectsOfType(typeof(MonoBehaviour)))
            {
                if (o.GetType().Name == typeName)
                {
                    return ((MonoBehaviour)o).gameObject;
                }
            }
            return null;
        }
    }
}
