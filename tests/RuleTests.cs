/*
 * Each test checks the edges and error paths behind the jobs: the spawner's roll for each cafe
 * state, buying and losing people at the limits, guests and thieves refused or reused from the
 * pool, trouble left alone, the grandmother, the save file's round trip and the donation slider.
 * Rolls sets GameManager's counters straight, without buying anything, and samples the spawner 400
 * times so that every branch of its random roll shows up. The other tests play through Play's
 * helpers from a fresh launch, as the job tests do.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules the jobs rest on: their branches, limits and error paths.
/// </summary>
public class RuleTests : Play
{
    /// <summary>
    /// Sets the counters straight on GameManager and draws 400 spawn options, enough that each
    /// possible wanted PC or guest type is all but sure to show.
    /// </summary>
    static CustSpawn[] Rolls(int masaCount, int ortaPcCount, int iyiPcCount, int curCash, int curPeople = 60)
    {
        Gm.masaCount = masaCount;
        Gm.ortaPcCount = ortaPcCount;
        Gm.iyiPcCount = iyiPcCount;
        Gm.curCash = curCash;
        Gm.curPeople = curPeople;
        return Enumerable.Range(0, 400).Select(i => Spawner.Instance.SpawnOpt()).ToArray();
    }

    [Fact]
    public void WithNoStateTheSpawnerKeepsItsDefaults()
    {
        Launch();
        // Tables alone, even seven of them, leave the defaults in place, as do two tables with
        // people below 50; the defaults are a 10-second use time, the base PC, one event and one
        // of the four ordinary guests.
        foreach (var rolls in new[] { Rolls(0, 0, 0, 800), Rolls(2, 0, 0, 800, 49), Rolls(7, 0, 0, 800) })
        {
            Assert.All(rolls, roll => Assert.Equal((10f, 0, 1), (roll.useTime, roll.wantedPc, roll.eventCount)));
            Assert.All(rolls, roll => Assert.InRange(roll.customerID, 0, 3));
        }
    }

    /// <summary>
    /// Later state blocks win: each row's counters also pass the earlier blocks that its values
    /// override (mid PCs under good PCs, state 3 under state 4, state 6 under state 7).
    /// </summary>
    [Theory]
    [InlineData(2, 0, 0, 800, 5, 15, 4, new[] { 0 }, false, false)]
    [InlineData(5, 0, 0, 800, 5, 15, 4, new[] { 0, 1 }, true, false)]
    [InlineData(0, 2, 0, 800, 8, 20, 4, new[] { 0, 1 }, true, true)]
    [InlineData(0, 5, 0, 800, 10, 25, 5, new[] { 0, 1 }, true, true)]
    [InlineData(0, 10, 0, 1600, 10, 25, 5, new[] { 1, 2 }, true, false)]
    [InlineData(0, 5, 2, 800, 10, 30, 5, new[] { 1, 2 }, true, true)]
    [InlineData(0, 0, 5, 800, 10, 35, 5, new[] { 1, 2 }, true, false)]
    [InlineData(0, 0, 10, 800, 7, 50, 6, new[] { 2 }, true, true)]
    public void TheCafesStateDecidesTheGuests(int masa, int orta, int iyi, int cash, float minTime, float maxTime, int ratio, int[] wantedPcs, bool thief, bool nine)
    {
        Launch();
        var rolls = Rolls(masa, orta, iyi, cash);
        Assert.All(rolls, roll => Assert.InRange(roll.useTime, minTime, maxTime));
        // Events per guest are the use time divided by the row's ratio and rounded half to even;
        // with ratio 4, a 10-second guest gets RoundToInt(2.5), which is 2.
        Assert.All(rolls, roll => Assert.Equal(Mathf.RoundToInt(roll.useTime / ratio), roll.eventCount));
        Assert.Equal(wantedPcs, rolls.Select(roll => roll.wantedPc).Distinct().OrderBy(pc => pc));
        // ID 4 is the thief and ID 5 the grandmother; ten mid PCs with 1600 cash let thieves come
        // but not her.
        Assert.Equal(thief, rolls.Any(roll => roll.customerID == 4));
        Assert.Equal(nine, rolls.Any(roll => roll.customerID == 5));
        Assert.All(rolls, roll => Assert.InRange(roll.customerID, 0, 5));
    }

    [Fact]
    public void BuyAndLosePeopleOnBothSidesOfTheLimit()
    {
        StartPlaying();
        // Buy fails when the price is above the cash and opens the coin popup; a price equal to
        // the cash succeeds and leaves 0.
        Assert.False(Gm.Buy(801));
        Assert.True(Gm.coinPopup.activeSelf);
        Assert.Equal(800, Gm.curCash);
        Assert.True(Gm.Buy(800));
        Assert.Equal(0, Gm.curCash);
        Tap(Masa(0).transform.position);
        // With no cash left the table purchase does nothing: it stays unbought and people stay at
        // 60.
        Popup.OnClickBought(0);
        Assert.False(Masa(0).isBought);
        Assert.Equal((0, 60), (Gm.masaCount, Gm.curPeople));
        Popup.gameObject.SetActive(false);

        // Losing exactly all people still succeeds and leaves 0 without game over; only losing
        // more than there are returns false and ends the game.
        Assert.True(Gm.LosePeople(60));
        Assert.Equal(0, Gm.curPeople);
        Assert.False(Gm.gameOverPopup.activeSelf);
        Assert.False(Gm.LosePeople(1));
        Assert.True(Gm.gameOverPopup.activeSelf);
        Assert.False(Spawner.Instance.isStarted);

        // With 0 cash the paid restart does nothing, so game over stays shown.
        Gm.RestartWithMoney();
        Player.Run(1.1f);
        Assert.True(Gm.gameOverPopup.activeSelf);
        Assert.Equal(0, Gm.curPeople);
    }

    [Fact]
    public void GuestsRefusedASeatGoBackOrLeave()
    {
        StartPlaying();
        Buy(0, 0);
        var first = Arrival();
        var spawn = first.transform.position;
        // A drop on empty floor or on an unbought table sends the guest back to the spawn point
        // unchanged.
        Drag(first, new Vector2(0, -2));
        Assert.Equal(spawn, first.transform.position);
        Drag(first, Masa(1).transform.position);
        Assert.Equal(spawn, first.transform.position);
        Assert.False(Masa(1).isTaken);
        Drag(first, Masa(0).transform.position);
        Assert.True(Masa(0).isTaken);

        var second = Arrival();
        // A taken table refuses a second guest; passing over it and releasing on the floor leaves
        // the first guest seated.
        Drag(second, Masa(0).transform.position);
        Assert.Equal(spawn, second.transform.position);
        Assert.Equal(first.GetComponent<Customer>(), Masa(0).curCus);
        Drag(second, Masa(0).transform.position, new Vector2(0, -2));
        Assert.True(Masa(0).isTaken);
        Buy(1, 0);
        Buy(1, 1);
        int people = Gm.curPeople;
        // Dropping the second guest on the newly upgraded table 1 turns them away at a cost of 5
        // people, and they walk out to x = 11.
        Drag(second, Masa(1).transform.position);
        Assert.Equal(people - 5, Gm.curPeople);
        Assert.False(Masa(1).isTaken);
        Assert.Equal(11, second.transform.position.x);
    }

    [Fact]
    public void AGuestComesBackFromThePoolAsNew()
    {
        StartPlaying();
        Buy(0, 0);
        var first = Arrival();
        Drag(first, kapi);
        Player.Run(1);
        // The pool hands the same object back for a later guest, which is waited for by sending
        // others out.
        var guest = Next(next => next == first);
        Drag(guest, Masa(0).transform.position);
        int events = PlayOut();
        Assert.True(Masa(0).transform.GetChild(5).gameObject.activeSelf);
        // PlayOut counts each trouble it taps, which must match the guest's stateCount.
        Assert.Equal(guest.GetComponent<Customer>().stateCount, events);

        Tap(Masa(0).transform.GetChild(5).position);
        Player.Run(1);
        Assert.Equal(guest, Next(next => next == guest));
        var spawn = guest.transform.position;
        Drag(guest, new Vector2(0, -2));
        // A reused guest must start unseated and be placeable again; the floor drop returns them
        // to spawn.
        Assert.Equal(spawn, guest.transform.position);

        guest = Next(next => next != guest);
        Drag(guest, Masa(0).transform.position);
        Trouble();
        // Trouble left alone for ten seconds ends the visit; the same guest must come back with no
        // error logged and have trouble again when seated.
        Player.Run(10.1f);
        Assert.False(Masa(0).isTaken);
        Assert.Equal(guest, Next(next => next == guest));
        Player.Run(1);
        Assert.Equal(spawn, guest.transform.position);
        Assert.DoesNotContain("error:", log.ToString());
        Drag(guest, Masa(0).transform.position);
        Assert.True(Trouble().activeSelf);
    }

    [Fact]
    public void AThiefThatStoleComesBackFromThePoolAsNew()
    {
        StartPlaying();
        // Four base tables are bought so a thief can come; after the theft table 0 is bought again
        // and the pooled thief must behave as a fresh arrival.
        for (int i = 0; i < 4; i++)
        {
            Buy(i, 0);
        }
        var thief = Next<Thief>();
        Drag(thief, Masa(0).transform.position);
        Player.Run(1);
        Buy(0, 0);
        Assert.Equal(thief, Next(next => next == thief));
        var spawn = thief.transform.position;
        Drag(thief, new Vector2(0, -2));
        Assert.Equal(spawn, thief.transform.position);
    }

    [Fact]
    public void TroubleLeftAloneSendsTheGuestStormingOut()
    {
        var guest = Seated();
        var icon = Trouble();
        int people = 0;
        // Records people each frame so the loss is measured from the last frame before the icon
        // went away.
        for (int i = 0; i < 600 && icon.activeSelf; i++)
        {
            people = Gm.curPeople;
            Player.Frame();
        }
        Assert.False(icon.activeSelf);
        // Trouble ignored until it times out costs 10 people, frees the table, hides its bubble
        // and sends the guest out to x = 11.
        Assert.Equal(people - 10, Gm.curPeople);
        Assert.False(Masa(0).isTaken);
        Assert.False(Balon(0).gameObject.activeSelf);
        Assert.Equal(11, guest.transform.position.x);
    }

    [Fact]
    public void ThievesAtTheDoorOrRefusedATable()
    {
        StartWithAMidPc();
        // Seats a guest wanting a mid PC and plays out their time without collecting, so table 0
        // stays taken for the rest of the test.
        Drag(Next(guest => guest.GetComponent<Customer>()?.wantedPcI == 1), Masa(0).transform.position);
        PlayOut();
        var thief = Next<Thief>();
        int people = Gm.curPeople;
        // Sending a thief out through the door gains 5 people.
        Drag(thief, kapi);
        Player.Run(1);
        Assert.Equal(people + 5, Gm.curPeople);
        Assert.False(thief.activeSelf);

        thief = Next<Thief>();
        var spawn = thief.transform.position;
        people = Gm.curPeople;
        // Table 1 is unbought and table 0 is taken, so both drops send the thief back, and a path
        // ending on the floor changes nothing.
        Drag(thief, Masa(1).transform.position);
        Assert.Equal(spawn, thief.transform.position);
        Drag(thief, Masa(0).transform.position);
        Assert.Equal(spawn, thief.transform.position);
        Drag(thief, Masa(0).transform.position, new Vector2(0, -2));
        Assert.True(Masa(0).isTaken);
        // A thief left waiting just over eleven seconds leaves with no loss of people or PC.
        Player.Run(11.2f);
        Assert.False(thief.activeSelf);
        Assert.Equal(people, Gm.curPeople);
        Assert.True(Masa(0).isBought);
        Assert.Equal(0, Gm.stolenComputerCount);
    }

    [Fact]
    public void TheGrandmotherSentAwayOrIgnoredCosts20()
    {
        StartWithAMidPc();
        Next<Nine>();
        int people = Gm.curPeople;
        // Sending the grandmother away costs 20 people, and so does ignoring her for 31 seconds.
        Popup.NineKov();
        Player.Run(1);
        Assert.Equal(people - 20, Gm.curPeople);
        Assert.False(Popup.gameObject.activeSelf);

        var nine = Next<Nine>();
        people = Gm.curPeople;
        Player.Run(31);
        Assert.Equal(people - 20, Gm.curPeople);
        Assert.False(nine.activeSelf);
    }

    [Fact]
    public void SaveFileRoundTripsTablesAndTiers()
    {
        StartPlaying();
        // Cash is raised to 2000 to pay for everything: three tiers on table 0 (600), two on table
        // 1 (300), table 2 (100) and both staff pages (700), leaving 300.
        Gm.curCash = 2000;
        Buy(0, 0);
        Buy(0, 1);
        Buy(0, 2);
        Buy(1, 0);
        Buy(1, 1);
        Buy(2, 0);
        for (int page = 3; page < 5; page++)
        {
            Tap(new Vector2(-8, 3));
            Popup.OnClickBought(page);
            Popup.gameObject.SetActive(false);
        }
        int people = Gm.curPeople;
        Player.Quit();

        Launch();
        Assert.Equal((300, people, 1, 1, 1), (Gm.curCash, Gm.curPeople, Gm.masaCount, Gm.ortaPcCount, Gm.iyiPcCount));
        // Table 3 was never bought, so its pcIndex is 0 but no PC is shown, which FindIndex
        // reports as -1.
        Assert.Equal(new[] { 2, 1, 0, 0 }, Enumerable.Range(0, 4).Select(i => Masa(i).pcIndex));
        Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => Masa(i).isBought));
        Assert.Equal(new[] { 2, 1, 0, -1 }, Enumerable.Range(0, 4).Select(i => System.Array.FindIndex(Masa(i).pcs, pc => pc.activeSelf)));
        // Two of the three table groups are shown after both staff pages.
        Assert.Equal(new[] { true, true, false }, SaveManager.Instance.masaGruplar.Select(grup => grup.activeSelf));
        Assert.Equal(new[] { false, false, true, false }, Popup.adamlar.Select(adam => adam.activeSelf));
    }

    [Fact]
    public void ARestoredGuestStaysInItsSeat()
    {
        StartWithAMidPc();
        Drag(Next(guest => guest.GetComponent<Customer>()?.wantedPcI == 1), Masa(0).transform.position);
        Player.Quit();

        Launch();
        var restored = Masa(0).curCus.gameObject;
        var seat = restored.transform.position;
        int people = Gm.curPeople;
        // A guest restored into a seat cannot be dragged off: position, people and the taken table
        // all stay.
        Drag(restored, new Vector2(0, -2));
        Assert.Equal(seat, restored.transform.position);
        Assert.Equal(people, Gm.curPeople);
        Assert.True(Masa(0).isTaken);
    }

    [Fact]
    public void TheDonationSliderPicksABand()
    {
        Launch();
        var donate = Object.FindObjectOfType<PurchaseManager>();
        // Each pair is a slider value and the expected band: 5 and below give band 0, up to 10
        // band 1, up to 15 band 2, and 16 or more band 3.
        var bands = new[] { (2f, 0), (5f, 0), (6f, 1), (10f, 1), (11f, 2), (15f, 2), (16f, 3), (20f, 3), (25f, 3) };
        foreach (var (value, band) in bands)
        {
            donate.slider.value = value;
            Assert.Equal(value + "₺", donate.miktarText.text);
            Assert.Equal(band, System.Array.FindIndex(donate.caylar, cay => cay.activeSelf));
            Assert.Equal(donate.donateTexts[band], donate.donateText.text);
        }
    }

    [Fact]
    public void APaidDonationIsLoggedByItsAmount()
    {
        Launch();
        var donate = Object.FindObjectOfType<PurchaseManager>();
        // UnityPurchasing.paid is static and shared by every test, so it is reset in finally even
        // if a step throws.
        UnityPurchasing.paid = true;
        try
        {
            donate.slider.value = 19.6f;
            donate.Buy();
            donate.slider.value = 0.4f;
            donate.Buy();
        }
        finally
        {
            UnityPurchasing.paid = false;
        }
        // 19.6 is rounded to 20 in the logged donation, and the 0.4 purchase adds no second
        // purchasing line.
        Assert.Contains("20₺ Bağış", log.ToString());
        Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("Purchasing product"));
    }
}
