/*
 * Checks the pooled floating text labels and impact effects that GameManager reuses. Spawning more
 * items than a pool holds writes over the earliest slots in turn. Labels hide themselves after a
 * delay. A label spawned to follow its target keeps moving on screen while a still one stays put.
 * Each test starts a fresh game with Play.Start and moves time on with "wait" lines through
 * Program.Run.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
    [Fact]
    public void PooledLabelsAreReusedInTurnAndHideThemselves()
    {
        GameManager GM = Play.Start();
        for (int N = 1; N <= 5; N++)
        {
            GM.SpawnPooledTextLabel(new Vector3(), "+" + N, N == 5, false);
        }
        Program.Run("wait 0");

        // The fifth label has wrapped back to slot 0 while slot 1 still holds "+2", so the pool is
        // handed out in turn and not by free slot.
        Assert.Equal("+5", GM.PooledLabelArray[0].GetComponent<UILabel>().text);
        Assert.Equal("+2", GM.PooledLabelArray[1].GetComponent<UILabel>().text);
        Assert.True(GM.PooledLabelArray[0].activeSelf && GM.PooledLabelArray[0].GetComponent<PooledLabelScript>().DollarsIcon.activeSelf);

        // Two seconds later every label and its dollars icon must be inactive again.
        Play.Wait(2);
        Assert.DoesNotContain(GM.PooledLabelArray, Label => Label.activeSelf || Label.GetComponent<PooledLabelScript>().DollarsIcon.activeSelf);
    }

    [Fact]
    public void FollowingLabelStaysOverItsTarget()
    {
        GameManager GM = Play.Start();
        GM.SpawnPooledTextLabel(new Vector3(), "stays", false, false);
        GM.SpawnPooledTextLabel(new Vector3(), "follows", false, true);
        Program.Run("wait 0");
        Vector3 Still = GM.PooledLabelArray[0].transform.localPosition;
        Vector3 Following = GM.PooledLabelArray[1].transform.localPosition;

        // The camera follows the player, so the same world point moves on the screen.
        GM.PlayerCharacter.transform.position = new Vector3(1, 0, 0);
        Program.Run("wait 0.5");

        Assert.Equal(Still, GM.PooledLabelArray[0].transform.localPosition);
        // Half a second after the player moves one unit, the follower's local x must drop by more
        // than 10 while the still label keeps its first position.
        Assert.True(GM.PooledLabelArray[1].transform.localPosition.x < Following.x - 10);
    }

    [Fact]
    public void ImpactEffectsAreReusedInTurn()
    {
        GameManager GM = Play.Start();
        for (int N = 0; N <= 10; N++)
        {
            GM.SpawnPooledImpactEffect(new Vector3(N, 0, 0), new Vector3(N, 0, 5), 4);
        }

        Assert.Equal(new Vector3(10, 0, 0), GM.ImpactArray_4[0].transform.position);
        Assert.Equal(new Vector3(1, 0, 0), GM.ImpactArray_4[1].transform.position);
        Assert.Equal(new Vector3(), GM.ImpactArray_3[0].transform.position);
    }
}
