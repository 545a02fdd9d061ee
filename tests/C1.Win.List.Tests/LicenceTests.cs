/*
 * Checks that creating a C1Combo with no licensed caller throws LicenseException naming C1Combo.
 */
using System.ComponentModel;
using Xunit;

namespace C1.Win.List.Tests
{
	public class LicenceTests
	{
		[Fact]
		public void CreatingACombo_WithoutALicensedCaller_Throws()
		{
			var e = Assert.Throws<LicenseException>(() => new C1Combo());
			Assert.Equal(typeof(C1Combo), e.LicensedType);
		}
	}
}
