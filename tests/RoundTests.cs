using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RoundTests
{
    [Fact]
    public void RoundStartsWithRolesModelsLabelsAndCard()
    {
        try { Round("C", "B", "C"); } finally { System.IO.File.WriteAllText("/tmp/out.txt", output.ToString()); }
        var local = PlayerManager.localPlayer;
        Assert.Equal(Find("Innocent_point0").transform.position, local.transform.position);
        NoErrors();
    }
}
