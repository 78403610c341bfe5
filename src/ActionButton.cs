/// <summary>
/// The attack buttons a combo step is fed with.
/// </summary>
public enum ActionButton
{
    A,
    B,
    X,
    Y,
    Ulti
}
