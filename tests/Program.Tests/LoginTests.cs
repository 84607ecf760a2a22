using Xunit;

[Collection("game")]
public class LoginTests
{
    [Fact]
    public void DeviceLoginOpensTheCanteenWithTheWallet()
    {
        Game.InCanteen();
        Assert.IsType<CanteenPage>(Game.Page);
        Assert.Equal("Canteen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(UserInfo.Instance.userData.data.accountData.gold.ToString(), Game.Text("goldText"));
    }
}
