/*
 * Each test plays one job of the cafe game from a fresh launch, using Play's helpers to run
 * frames, tap, drag and relaunch, and checking the game's state through GameManager, SaveManager,
 * Spawner and the popup. A test either calls Launch and drives the game itself, or uses
 * StartPlaying or Seated to reach a running game first. Most money and people figures are exact,
 * starting from 800 cash and 60 people. Player.Quit followed by Launch stands for closing and
 * reopening the game, so those tests check what was saved in between.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job in JOBS.md, played from the start.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void FirstLaunchPlaysTheIntroThenShowsTheMenu()
    {
        // On the first launch the intro timeline plays while the main menu stays hidden, sound and
        // music start on, and every table is inactive.
        Launch();
        Assert.False(Gm.mainMenu.activeSelf);
        Assert.True(Gm.timeLine.gameObject.activeSelf);
        Assert.True(Gm.sound && Gm.music);
        Assert.Equal("soundOn", Gm.soundImg.sprite.name);
        Assert.All(Object.FindObjectsOfType<Masa>(), masa => Assert.False(masa.isActive));

        // A little over three seconds lets the intro finish, which shows the menu and stores
        // firstRun as 1 so later launches can tell it was seen.
        Player.Run(3.1f);
        Assert.True(Gm.mainMenu.activeSelf);
        Assert.False(Gm.timeLine.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("firstRun"));
    }

    [Fact]
    public void StartShowsTheTutorialOnceThenGuestsCome()
    {
        Launch();
        Player.Run(3.1f);
        Gm.StartGame();
        Player.Frame();
        var text = DialogueManager.Instance.dialogueText;
        var tutorial = Gm.tutorialObject.GetComponent<Tutorial>();
        Assert.True(Gm.tutorialObject.activeSelf);
        // Each click on the tutorial screen moves the dialogue to its next line, and the spawner
        // must stay stopped through the fifth click.
        Assert.Equal("D", text.text);

        tutorial.OnClickTutorialScreen();
        Assert.Equal("Drag each guest to a bought table with the PC they want.", text.text);
        tutorial.OnClickTutorialScreen();
        Assert.Equal("T", text.text);
        tutorial.OnClickTutorialScreen();
        tutorial.OnClickTutorialScreen();
        tutorial.OnClickTutorialScreen();
        Assert.False(Spawner.Instance.isStarted);
        // The sixth click closes the tutorial, activates the first table and starts guests
        // arriving.
        tutorial.OnClickTutorialScreen();
        Assert.False(Gm.tutorialObject.activeSelf);
        Assert.True(Masa(0).isActive);
        Assert.NotNull(Arrival());

        // The relaunch shares firstRun, so StartGame now skips the tutorial and starts the spawner
        // straight away.
        Player.Quit();
        Launch();
        Gm.StartGame();
        Player.Frame();
        Assert.False(Gm.tutorialObject.activeSelf);
        Assert.True(Spawner.Instance.isStarted);
    }

    [Fact]
    public void SoundAndMusicTogglesAreKept()
    {
        Launch();
        Gm.StartGame();
        // The first entry in the audio manager's sounds is the music track, so its source shows
        // whether music is playing.
        var music = AudioManager.Instance.sounds[0].source;
        Assert.True(music.isPlaying);

        Gm.SoundToggle();
        Gm.MusicToggle();
        Assert.False(Gm.sound);
        Assert.Equal("soundOff", Gm.soundImg.sprite.name);
        Assert.Equal("musicOff", Gm.musicImg.sprite.name);
        Assert.False(music.isPlaying);

        // Relaunching without Quit still keeps both toggles off, which shows they are stored as
        // soon as they change; turning music back on restarts the track.
        Launch();
        Assert.False(Gm.sound || Gm.music);
        Assert.Equal("musicOff", Gm.musicImg.sprite.name);
        Gm.MusicToggle();
        Assert.True(AudioManager.Instance.sounds[0].source.isPlaying);
    }

    [Fact]
    public void GuestsArriveOneAtATime()
    {
        StartPlaying();
        var giris = Spawner.Instance.giris.GetComponent<SpriteRenderer>();
        var guest = Arrival();
        // The door sprite opens for an arrival and closes again within a second, and the guest's
        // bubble shows the layout for the PC they want.
        Assert.Equal("doorOpen", giris.sprite.name);
        var balon = guest.GetComponent<Customer>().balon.GetComponent<Baloncuk>();
        Assert.True(balon.gameObject.activeSelf);
        Assert.True(balon.layouts[guest.GetComponent<Customer>().wantedPcI].activeSelf);
        Assert.Contains("ID ", log.ToString());

        Player.Run(1);
        Assert.Equal("doorClosed", giris.sprite.name);
        Assert.Equal(90, balon.kum.value, 0);
        // After nine seconds in all only one guest exists; by about eleven seconds the unseated
        // guest has left and the next has arrived.
        Player.Run(8);
        Assert.Single(Object.FindObjectsOfType<Customer>());
        Player.Run(2.1f);
        Assert.False(guest.activeSelf);
        Assert.NotNull(Arrival());
    }

    [Fact]
    public void BuyATable()
    {
        StartPlaying();
        Tap(Masa(0).transform.position);
        Assert.True(Popup.layouts[0].activeSelf);

        // Buying a table costs 100 and adds 5 people: 800 becomes 700 and 60 becomes 65, and the
        // base PC becomes visible.
        Popup.OnClickBought(0);
        Assert.Equal(700, Gm.curCash);
        Assert.Equal(65, Gm.curPeople);
        Assert.Equal(1, Gm.masaCount);
        Assert.True(Masa(0).isBought);
        Assert.True(Masa(0).pcs[0].activeSelf);
    }

    [Fact]
    public void UpgradeATable()
    {
        StartPlaying();
        Buy(0, 0);
        Tap(Masa(0).transform.position);
        Assert.True(Popup.layouts[1].activeSelf);
        // A mid PC costs 200 and adds 10 people (700 to 500, 65 to 75); the table moves from
        // masaCount to ortaPcCount and only the mid PC stays shown.
        Popup.OnClickBought(1);
        Assert.Equal((500, 75, 0, 1), (Gm.curCash, Gm.curPeople, Gm.masaCount, Gm.ortaPcCount));
        Assert.True(Masa(0).pcs[1].activeSelf && !Masa(0).pcs[0].activeSelf);
        Popup.gameObject.SetActive(false);

        Tap(Masa(0).transform.position);
        Assert.True(Popup.layouts[2].activeSelf);
        // A good PC costs 300 and adds 15 people (500 to 200, 75 to 90), moving the table from
        // ortaPcCount to iyiPcCount and pcIndex to 2.
        Popup.OnClickBought(2);
        Assert.Equal((200, 90, 0, 1), (Gm.curCash, Gm.curPeople, Gm.ortaPcCount, Gm.iyiPcCount));
        Assert.Equal(2, Masa(0).pcIndex);
        Assert.True(Masa(0).pcs[2].activeSelf && !Masa(0).pcs[1].activeSelf);
    }

    [Fact]
    public void SeatAGuest()
    {
        var guest = Seated();

        Assert.True(Masa(0).isTaken);
        Assert.Equal(guest.GetComponent<Customer>(), Masa(0).curCus);
        // A seated guest is placed at the table's seat, and the table's own bubble takes over from
        // the guest's.
        Assert.Equal(-4.907f, guest.transform.position.x, 3);
        Assert.True(Balon(0).gameObject.activeSelf);
        Player.Run(2);
        // The clock fill falls by the share of use time spent; for example a 10-second use time
        // leaves 0.8 after 2 seconds.
        Assert.Equal(0.8f, Balon(0).saatF.fillAmount, 2);
    }

    [Fact]
    public void TurnAGuestAwayOrLetPatienceRunOut()
    {
        StartPlaying();
        var guest = Arrival();
        // Dragging a waiting guest to the door costs 2 people (60 to 58) and walks them off to x =
        // 11, where they vanish within a second.
        Drag(guest, kapi);
        Assert.Equal(58, Gm.curPeople);
        Assert.Equal(11, guest.transform.position.x);
        Player.Run(1);
        Assert.False(guest.activeSelf);

        Arrival();
        // A guest left waiting for just over ten seconds costs 5 more people, taking 58 to 53.
        Player.Run(10.1f);
        Assert.Equal(53, Gm.curPeople);
    }

    [Fact]
    public void TroubleAtADeskIsSortedOutByClickingIt()
    {
        Seated();
        var icon = Trouble();
        Assert.True(icon.activeSelf);
        // While trouble shows, the guest's remaining time is frozen; clicking the icon clears it,
        // adds 2 people and lets the time run down again.
        float left = Balon(0).GetCurrentWaitTime();
        Player.Run(1);
        Assert.Equal(left, Balon(0).GetCurrentWaitTime());

        int people = Gm.curPeople;
        Tap(icon.transform.position);
        Assert.False(icon.activeSelf);
        Assert.Equal(people + 2, Gm.curPeople);
        Player.Run(1);
        Assert.True(Balon(0).GetCurrentWaitTime() < left);
    }

    [Fact]
    public void CollectWhenTheTimeIsUp()
    {
        var guest = Seated();
        // Child 5 of a table is the icon that appears when the guest's time is up and waits to be
        // tapped to collect.
        var kovdur = Masa(0).transform.GetChild(5).gameObject;
        PlayOut();
        Assert.True(kovdur.activeSelf);
        Assert.False(Balon(0).gameObject.activeSelf);
        int cash = Gm.curCash, people = Gm.curPeople;

        Tap(kovdur.transform.position);
        // Collecting pays 4 cash per rounded second of use time, adds 3 people and counts the
        // guest as served; the table is freed at once and the guest leaves within a second.
        Assert.Equal(cash + Mathf.RoundToInt(guest.GetComponent<Customer>().useTime) * 4, Gm.curCash);
        Assert.Equal(people + 3, Gm.curPeople);
        Assert.Equal(1, Gm.customerCount);
        Assert.False(Masa(0).isTaken);
        Player.Run(1);
        Assert.False(guest.activeSelf);
    }

    [Fact]
    public void UnlockTableGroupsThroughTheStaff()
    {
        StartPlaying();
        // The point (-8, 3) is where the staff is tapped; page 3 costs 300 and adds 10 people and
        // reveals the table group holding table 4, while table 6 stays hidden.
        Tap(new Vector2(-8, 3));
        Assert.True(Popup.layouts[3].activeSelf);
        Popup.OnClickBought(3);
        Popup.gameObject.SetActive(false);
        Assert.Equal((500, 70, 1), (Gm.curCash, Gm.curPeople, SaveManager.Instance.isMasa));
        Assert.True(Masa(4).gameObject.activeInHierarchy);
        Assert.False(Masa(6).gameObject.activeInHierarchy);

        Tap(new Vector2(-8, 3));
        Assert.True(Popup.layouts[4].activeSelf);
        // Page 4 costs 400 (500 to 100) and reveals table 6; only the third staff figure stays
        // shown afterwards.
        Popup.OnClickBought(4);
        Assert.Equal(100, Gm.curCash);
        Assert.True(Masa(6).gameObject.activeInHierarchy);
        Assert.Equal(new[] { false, false, true, false }, Popup.adamlar.Select(adam => adam.activeSelf));
    }

    [Fact]
    public void AThiefStealsTheMidPcOfAFreeTable()
    {
        StartWithAMidPc();
        var thief = Next<Thief>();
        int people = Gm.curPeople;
        // A thief dropped on a free table with a mid PC takes the table: it is no longer bought,
        // its counts fall to zero, people drop by 5 and a smoke effect appears.
        Drag(thief, Masa(0).transform.position);

        Assert.False(Masa(0).isBought);
        Assert.Equal((0, 0), (Gm.masaCount, Gm.ortaPcCount));
        Assert.All(Masa(0).pcs, pc => Assert.False(pc.activeSelf));
        Assert.Equal(people - 5, Gm.curPeople);
        Assert.NotNull(GameObject.Find("Duman(Clone)"));
        Player.Run(1);
        Assert.Equal(1, Gm.stolenComputerCount);
        Assert.False(thief.activeSelf);
    }

    [Fact]
    public void TheGrandmotherIsPaidOff()
    {
        StartWithAMidPc();
        var nine = Next<Nine>();
        // The grandmother opens the popup on page 6 as she arrives.
        Assert.True(Popup.gameObject.activeSelf && Popup.layouts[6].activeSelf);
        int cash = Gm.curCash, people = Gm.curPeople;

        // Paying her off costs 100 cash and adds 40 people; the popup and she are gone within a
        // second.
        Popup.OnClickBought(6);
        Assert.Equal((cash - 100, people + 40), (Gm.curCash, Gm.curPeople));
        Player.Run(1);
        Assert.False(Popup.gameObject.activeSelf);
        Assert.False(nine.activeSelf);
    }

    [Fact]
    public void GameOverThenRestartForMoney()
    {
        StartPlaying();
        // With nothing done, waiting guests drain the people count until game over, capped at 300
        // seconds of play.
        for (int i = 0; i < 300 && !Gm.gameOverPopup.activeSelf; i++)
        {
            Player.Run(1);
        }
        var texts = Gm.gameOverPopup.GetComponent<GameOverPopup>();
        Assert.True(Gm.gameOverPopup.activeSelf);
        // Game over shows no guests served, the untouched 800 cash and no stolen PCs, stops the
        // spawner, clears all guests and leaves a save file.
        Assert.Equal(("0", "800", "0"), (texts.customerCount.text, texts.curCash.text, texts.stolenComputer.text));
        Assert.False(Spawner.Instance.isStarted);
        Assert.Empty(Object.FindObjectsOfType<Customer>());
        Assert.False(Masa(0).isActive);
        Assert.True(File.Exists(SaveManager.Instance.path));

        // Restarting for money costs 250 (800 to 550) and resets people to 60; the popup closes
        // and guests come again after about a second.
        Gm.RestartWithMoney();
        Assert.Equal((550, 60), (Gm.curCash, Gm.curPeople));
        Player.Run(1.1f);
        Assert.False(Gm.gameOverPopup.activeSelf);
        Assert.True(Spawner.Instance.isStarted);
    }

    [Fact]
    public void SaveOnQuitAndLoadOnTheNextLaunch()
    {
        StartPlaying();
        Buy(0, 0);
        Tap(new Vector2(-8, 3));
        Popup.OnClickBought(3);
        Popup.gameObject.SetActive(false);
        var guest = Arrival();
        Drag(guest, Masa(0).transform.position);
        Player.Run(2);
        float left = Balon(0).GetCurrentWaitTime();
        Player.Quit();

        Launch();
        // After reopening, cash is 400 (800 less 100 for the table and 300 for the staff) and
        // people 75 (60 plus 5 and 10), with table, staff group and seated guest restored.
        Assert.Equal((400, 75, 1), (Gm.curCash, Gm.curPeople, Gm.masaCount));
        Assert.True(Masa(0).isBought && Masa(0).isTaken && Masa(0).pcs[0].activeSelf);
        Assert.True(Masa(4).gameObject.activeInHierarchy);
        Assert.Equal(guest.name, Masa(0).curCus.name);
        // The guest is restored at the seat height, 0.032 above the table, and the saved remaining
        // time becomes the new total wait time.
        Assert.Equal(Masa(0).transform.position.y + 0.032f, Masa(0).curCus.transform.position.y, 3);
        Assert.Equal(left, Balon(0).GetTotalWaitTime());

        // Deleting the saves removes the file and resets cash and people at once, so the next
        // launch plays the intro again as a first launch.
        SaveManager.Instance.DeleteSaves();
        Assert.False(File.Exists(SaveManager.Instance.path));
        Assert.Equal((800, 60), (Gm.curCash, Gm.curPeople));
        Launch();
        Assert.True(Gm.timeLine.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndResumeGoesOn()
    {
        StartPlaying();
        var balon = Arrival().GetComponent<Customer>().balon.GetComponent<Baloncuk>();
        // StopTime freezes the waiting countdown through five seconds; after StartTime it falls by
        // one per second again.
        Gm.StopTime();
        float left = balon.curWaitTime;
        Player.Run(5);
        Assert.Equal(left, balon.curWaitTime);

        Gm.StartTime();
        Player.Run(1);
        Assert.Equal(left - 1, balon.curWaitTime, 3);
    }

    [Fact]
    public void DonationScreenAsksTheStoreWhichAnswersUnpaid()
    {
        Launch();
        var donate = Object.FindObjectOfType<PurchaseManager>();
        // A slider value of 7.6 shows as 7.6 with the lira sign, selects the second tea image and
        // text, and plays the shake sound.
        donate.slider.value = 7.6f;
        Assert.Equal("7.6₺", donate.miktarText.text);
        Assert.Equal(new[] { false, true, false, false }, donate.caylar.Select(cay => cay.activeSelf));
        Assert.Equal(donate.donateTexts[1], donate.donateText.text);
        Assert.Contains("sound: shake", log.ToString());

        // The store stub declines unpaid purchases; the product id rounds 7.6 up to donate8.
        donate.Buy();
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'donate8', PurchaseFailureReason: PaymentDeclined", log.ToString());
    }

    [Fact]
    public void AdsAreRequestedAndShown()
    {
        // The ad calls must log in this order: initialization and the interstitial load at launch,
        // then the banner's load, hide and destroy, then the interstitial being shown.
        Launch();
        AdManager.Instance.RequestBanner();
        AdManager.Instance.DestroyBanner();
        AdManager.Instance.RequestVideo();
        Assert.Equal(new[] { "ads: initialized app", "ads: interstitial video loaded", "ads: banner banner loaded", "ads: banner banner hidden", "ads: banner banner destroyed", "ads: interstitial video shown" },
            log.ToString().Split('\n').Where(line => line.StartsWith("ads:")));
    }
}
