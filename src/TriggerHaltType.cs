public enum TriggerHaltType
{
    /// <summary>
    /// OnTriggerEnter skips OnStart triggers; they fire only through Activate.
    /// </summary>
    OnStart,
    OnContact,
    NoHalt
}
