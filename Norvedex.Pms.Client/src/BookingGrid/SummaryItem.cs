/*
 * Holds one package choice with a name, optional description and optional container, and builds
 * its display label. Assigning a container notifies availability subscribers.
 */
namespace Norvedex.Pms.Client.BookingGrid
{
    public class SummaryItem
    {
        public Norvedex.Pms.Business.Package Package;

        public string Name;

        public string Description;

        Norvedex.Pms.Business.ContainerLite _container;
        public Norvedex.Pms.Business.ContainerLite Container
        {
            get { return _container; }
            set
            {
                _container = value;
                // Raises on every assignment, including null or unchanged values.
                availabilityChanged.Invoke();
            }
        }

        public string Text
        {
            get
            {
                // Name "Spa", amount 50 and no description give "Spa - $50.00" under a US culture.
                return Name + (Container != null ? " - " + Container.Amount.ToString("C2") : "") + (!string.IsNullOrEmpty(Description)?" - "+Description:"");
            }
        }

        public delegate void StateChanged();

        /// <summary>
        /// Starts as an empty lambda, so the invoke in the setter never sees null.
        /// </summary>
        StateChanged availabilityChanged = new StateChanged(
            () =>
            { }
        );

        public event StateChanged AvailablilityChanged
        {
            add { availabilityChanged += value; }
            remove { availabilityChanged -= value; }
        }
    }
}
