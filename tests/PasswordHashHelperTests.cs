/*
 * Checks that PasswordHashHelper.Encrypt changes a non-ASCII password and that Decrypt returns the
 * original string.
 */
using AutoFarmTiktok.AccountManagement;
using Xunit;

namespace AutoFarmTiktok.Tests
{
    public class PasswordHashHelperTests
    {
        [Fact]
        public void EncryptHidesPasswordAndDecryptGivesItBack()
        {
            string password = "Mật khẩu bí mật 123";
            string encrypted = PasswordHashHelper.Encrypt(password);
            Assert.NotEqual(password, encrypted);
            Assert.Equal(password, PasswordHashHelper.Decrypt(encrypted));
        }
    }
}
