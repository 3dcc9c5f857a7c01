/*
 * Holds one equipment property's id, command, string arguments and whether it is a percentage.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class UnitEquipmentProperty
	{
		public int id;
		
		public List<string> arguments = new List<string>();

		public string 	command;

		public bool 	isPercentage;

		public UnitEquipmentProperty()
		{
		}
	}
}
