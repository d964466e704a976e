/*
 * Callback interfaces a payment SDK calls with string results for exit, login and payment
 * outcomes; SuperShopScript implements the payment one.
 */
namespace com.dataeye.apptutti.supersdk
{
    public interface SuperExitCallback
    {
        void onExitCancel(string message);
        void onExitComplete(string message);
    }

    public interface SuperLoginCallback
    {
        void onCancel(string reason);
        void onComplete(string accountInfoJson);
        void onError(string reason);
    }

    public interface SuperPayCallback
    {
        void payResult(string message);
    }
}
