using Xunit;

namespace Salon.Tests
{
    // The checks the customer and employee windows run on what staff type before a record is saved.
    public class CustomerInputTests
    {
        [Fact]
        public void PhoneNumber_IsTenDigitsInAnyUsualLayoutAndIsStoredAsDigits()
        {
            Assert.True(SalonDB.Util.checkPhoneNumber("(212) 555-0100"));
            Assert.True(SalonDB.Util.checkPhoneNumber("212.555.0100"));
            Assert.Equal("2125550100", SalonDB.Util.getPhoneNumber("(212) 555-0100"));

            Assert.False(SalonDB.Util.checkPhoneNumber("555-0100"));
            Assert.False(SalonDB.Util.checkPhoneNumber("212-555-01OO"));
            Assert.False(SalonDB.Util.checkPhoneNumber(""));
        }

        [Fact]
        public void Names_TakeLettersOfAnyScriptButNoDigits()
        {
            Assert.True(SalonDB.Util.checkKoreanName("김민지"));
            Assert.True(SalonDB.Util.checkKoreanName("Mary-Ann O'Neil"));

            Assert.False(SalonDB.Util.checkKoreanName("Kim2"));
            Assert.False(SalonDB.Util.checkKoreanName(" "));
        }

        [Fact]
        public void IdsAndPasswords_AreDigitsOnly()
        {
            Assert.True(SalonDB.Util.checkNumericNumber("0012"));

            Assert.False(SalonDB.Util.checkNumericNumber("12a"));
            Assert.False(SalonDB.Util.checkNumericNumber("-1"));
            Assert.False(SalonDB.Util.checkNumericNumber(""));
        }
    }
}
