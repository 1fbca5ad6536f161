using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.KinematicMachine
{
    /// <summary>
    /// A connection between two axes that carries a coupling ratio. Both parts are integers, so a
    /// ratio such as 3/2 is stored as 3 and 2 rather than 1.5.
    /// </summary>
    public interface IAxisCouplingConnection : IDomainObjectConnection
    {
        /// <summary>
        /// das Kopplungsverhältnis, Zähler
        /// d.h. die Position/Drehzahl dieser Achse wird berechnet zu: Nenner/Zähler*P(D2)
        /// wobei Nenner/Zähler != ganzzahliges Verhältnis sein darf
        /// </summary>
        [Persistent()]
        int Numerator { get; set; }

        /// <summary>
        /// das Kopplungsverhältnis, Nenner
        /// d.h. die Position/Drehzahl dieser Achse wird berechnet zu: Nenner/Zähler*P(D2)
        /// wobei Nenner/Zähler != ganzzahliges Verhältnis sein darf
        /// </summary>
        [Persistent()]
        int Denominator { get; set; }
    }
}
