// Stand-in for the sign-in, billing and exit SDK (com.dataeye.apptutti.supersdk): not its code and no
// service. It answers by SendMessage to the game object it is named, as the SDK does: sign-in is
// refused, every payment is unpaid unless a test's own call says otherwise, and exit is cancelled
// unless the host has set the player's choice.
using UnityEngine;

namespace com.dataeye.apptutti.supersdk
{
    public sealed class SuperSDK
    {
        static readonly SuperSDK s_instance = new SuperSDK();
        static bool s_nextPaymentPaid;

        /// The answer to the next exit: null cancels, any other string completes with it ("0" quits).
        public static string ExitChoice;

        public static SuperSDK getInstance() { return s_instance; }

        /// For a test: the next payment, and only that one, comes back paid.
        public static void AnswerNextPaymentPaid() { s_nextPaymentPaid = true; }

        public void login(string gameObjectName)
        {
            Answer(gameObjectName, "onError", "sign-in is not available here");
        }

        public void exit(string gameObjectName)
        {
            if (ExitChoice == null) Answer(gameObjectName, "onExitCancel", "");
            else Answer(gameObjectName, "onExitComplete", ExitChoice);
        }

        public void pay(int payIndex, string gameObjectName)
        {
            bool paid = s_nextPaymentPaid;
            s_nextPaymentPaid = false;
            Answer(gameObjectName, "payResult", "{\"result\":" + (paid ? "true" : "false")
                + ",\"failReason\":\"" + (paid ? "" : "not paid") + "\",\"payIndex\":" + payIndex + "}");
        }

        static void Answer(string gameObjectName, string method, string message)
        {
            GameObject receiver = GameObject.Find(gameObjectName);
            if (receiver != null) receiver.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
