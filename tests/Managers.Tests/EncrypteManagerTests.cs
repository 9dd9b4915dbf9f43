/*
 * Checks that EncryptStringAES and DecryptStringAES round-trip text, and that empty or null input
 * throws ArgumentNullException.
 */
#region

using System;

using Xunit;

#endregion

namespace Managers.Tests
{
    public class EncrypteManagerTests
    {
        [Fact]
        public void DecryptStringAES_GivesBackWhatEncryptStringAESTook()
        {
            // The input mixes Turkish letters, digits and Arabic, so the round trip also shows
            // that non-ASCII characters survive.
            string cipherText = "Şifre 123 كلمة".EncryptStringAES();

            Assert.NotEqual("Şifre 123 كلمة", cipherText);
            Assert.Equal("Şifre 123 كلمة", cipherText.DecryptStringAES());
        }

        [Fact]
        public void EmptyText_Throws()
        {
            Assert.Throws<ArgumentNullException>(() => "".EncryptStringAES());
            Assert.Throws<ArgumentNullException>(() => ((string)null).DecryptStringAES());
        }
    }
}
