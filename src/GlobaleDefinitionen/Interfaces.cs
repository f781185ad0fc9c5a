namespace GlobaleDefinitionen.Interfaces
{
    /// <summary>
    /// Ein Element mit Zustand gegenüber der Datenbank; der Basismapper wählt daran Insert oder Update.
    /// </summary>
    public interface IAbbildungBasis
    {
        ElementStatus Status { get; set; }
    }

    public interface IAbbildung : IAbbildungBasis
    {
    }

    public interface IBuchungsparameter
    {
    }
}
