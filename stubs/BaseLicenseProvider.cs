// Stand-in for the maker's licence provider, which is not available here. It always refuses:
// it grants no licence. Nothing in the LED calls LicenseManager.Validate.
using System;
using System.ComponentModel;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A licence provider that grants no licence.
	/// </summary>
	public class BaseLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Refuses: throws when exceptions are allowed, else returns no licence.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if(allowExceptions)
				throw new LicenseException(type, instance, "This stand-in grants no licence.");
			return null;
		}
	}
}
