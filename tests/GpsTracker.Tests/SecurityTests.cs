/*
 * Checks that Security.EncryptParam produces lowercase hex which DecryptParam turns back into the
 * original text, and that input that is not hex decrypts to the string "-1".
 */
using GpsLocator;
using Xunit;

namespace GpsTracker.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void EncryptedUserIdDecryptsToTheSameId()
        {
            string cookie = Security.EncryptParam("42");
            // This pattern rejects uppercase hex digits and an empty string.
            Assert.Matches("^[0-9a-f]+$", cookie);
            Assert.Equal("42", Security.DecryptParam(cookie));
        }

        [Fact]
        public void ValueThatIsNotHexDecryptsToMinusOne()
        {
            Assert.Equal("-1", Security.DecryptParam("zz-not-hex"));
        }
    }
}
