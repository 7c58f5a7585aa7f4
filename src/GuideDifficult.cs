/// <summary>
/// The award number of SENDGUIDEAWARD: the guide sends 1 with a rifle, Level15BoosAk sends 2.
/// </summary>
public enum GuideDifficult
{
    AK47PRO = 1,
    AWM = 2,
}
