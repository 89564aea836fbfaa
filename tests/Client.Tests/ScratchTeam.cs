using Xunit;
public class ScratchTeam
{
    [Fact]
    public void NullIp()
    {
        P2PWriteStream s = new P2PWriteStream();
        s.WriteProtocal(3);
        P2PMessageManager.Instance.SendMessage(s, null);
    }
}
