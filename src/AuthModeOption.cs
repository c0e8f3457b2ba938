/// <summary>
/// Three authentication modes, implicitly valued 0 to 2 in declaration order.
/// </summary>
public enum AuthModeOption
{
    Auth,
    AuthOnce,
    AuthOnceWss
}
