/// <summary>
/// Toast lengths for UnityAndroid.MakeToast: 0 gives a short toast, any other value a long one.
/// </summary>
public static class Toast
{
    public const int LENGTH_SHORT = 0;
    public const int LENGTH_LONG = 1;
}
