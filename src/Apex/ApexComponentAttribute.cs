/*
 * Marks a class with a category string, once per class and not inherited by subclasses.
 */
using System;

namespace Apex
{
	[AttributeUsage ( AttributeTargets.Class, Inherited = false, AllowMultiple = false )]
	public class ApexComponentAttribute : Attribute
	{
		public ApexComponentAttribute ( string category )
		{
			this.category = category;
		}

		public string	category	{ get; private set; }
	}
}
