using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartWritesAndLoadsTheDefaultTables()
    {
        GameController gc = Make.Fresh();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerGameInfo.dat")));
        Assert.Same(gc, GameController.GC);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 1, 0, 0, 0 }, gc.weaponStatus);
        Assert.Equal(new[] { 50, 20, 20, 20, 20, 20, 20, 20, 20 }, gc.ammoStatus);
        Assert.Equal(new[] { true, true, true, true }, gc.preference);
        Assert.Equal(175, gc.menuWp[0].Menuweapon[4].MaxAmmo);
        Assert.Equal(110, gc.menuWp[7].Menuweapon[4].damage);
        Assert.Equal(75000, gc.menuWp[7].Menuweapon[3].nextLevelCost);
        // Weapon 1 keeps its level 4 damage; 75 is its level 0 damage, as for every other weapon.
        Assert.Equal(2.2f, gc.menuWp[1].Menuweapon[4].damage);
        Assert.Equal(75, gc.menuWp[1].Menuweapon[0].damage);
    }
}
