// Stand-in for the off-screen indicator asset: keeps the tracked targets; drawing the arrows is the renderer's.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman {

	public class OffScreenIndicator : MonoBehaviour {

		public List<Transform> targets = new List<Transform> ();

		public void AddIndicator (Transform target, int indicatorID)
		{
			targets.Add (target);
		}

		public void RemoveIndicator (Transform target)
		{
			targets.Remove (target);
		}
	}
}
