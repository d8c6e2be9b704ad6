// Stand-in for the Android billing plugin: the result of a billing request (response codes as the store's).
public class BillingResult
{
    public const int OK = 0;
    public const int USER_CANCELED = 1;
    public const int ERROR = 6;
    public const int ITEM_ALREADY_OWNED = 7;
    public const int ITEM_NOT_OWNED = 8;

    private readonly int _response;
    private readonly string _message;
    private readonly GooglePurchaseTemplate _purchase;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        _response = response;
        _message = message;
        _purchase = purchase;
    }

    public bool isSuccess
    {
        get { return _response == OK; }
    }

    public int response
    {
        get { return _response; }
    }

    public string message
    {
        get { return _message; }
    }

    public GooglePurchaseTemplate purchase
    {
        get { return _purchase; }
    }
}
