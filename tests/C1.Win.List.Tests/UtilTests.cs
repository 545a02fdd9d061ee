using System;
using C1.Util;
using Xunit;

namespace C1.Win.List.Tests
{
	public class UtilTests
	{
		[Fact]
		public void LicenceTokensDoNotListTheTestsOrTheLibrary()
		{
			// The library declares no [LicenseToken], so no caller is licensed.
			Assert.False(LicenseTokenAttribute.IsLicensedCaller());
		}

		[Fact]
		public void FindTypeByNameFindsLoadedTypesAndMissesUnknownNames()
		{
			Assert.Equal(typeof(System.Data.DataTable), FindTypeByName.Find("System.Data.DataTable"));
			Assert.Null(FindTypeByName.Find("No.Such.Type"));
		}
	}
}
