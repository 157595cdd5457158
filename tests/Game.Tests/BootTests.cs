using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void J1_ConfigManager_loads_every_table()
    {
        ConfigManager c = World.Boot();
        Assert.Equal(8, c.RoleCount);
        Assert.NotNull(c.GetHeroConfig(1));
    }
}
