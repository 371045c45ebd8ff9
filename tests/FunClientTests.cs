using System.IO;
using Xunit;

namespace Client.Fun
{
    public class FunClientTests
    {
        [Fact]
        public void LogAppendsTimeAndMessage()
        {
            FunClient.Log("msg");
            Assert.Contains(" msg \r\n", File.ReadAllText(FunCommon.AttaPath("logs.txt")));
        }
    }
}
