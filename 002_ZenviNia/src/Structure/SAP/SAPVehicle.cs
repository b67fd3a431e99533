/*
 * A named vehicle made of a list of loads and a flag for staying in its lane.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure.SAP
{
	public class SAPVehicle : StructObj
	{
      private bool mayInLane;
      public bool StayInLane { get => mayInLane; set => mayInLane = value; }
      public List<SAPVehicleLoad> Loads { get => loadList; private set => loadList = value; }

      private List<SAPVehicleLoad> loadList = new List<SAPVehicleLoad>();

		public SAPVehicle() : base()
		{}

		/// <summary>
		/// Loads are added to the vehicle's own list, which starts empty.
		/// </summary>
		public SAPVehicle(string name,  bool stayInLane, IEnumerable<SAPVehicleLoad> loads)
		{
			Name = name;
			StayInLane = stayInLane;
			Loads.AddRange(loads);
		}

        public override string ToString()
        {
            // The loads are appended, comma-separated, only when StayInLane is false.
            return base.ToString() + (!StayInLane ? string.Join(",", Loads) : "");
        }
   }
}
