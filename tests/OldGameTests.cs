/*
 * Drives the older text-file element game through its scenes with typed commands and checks the
 * sprites, texts, shown panels and files that result. Each test starts a scene on a fresh data
 * folder, so the progress save ele_now.txt is seeded from the level's initial elements unless the
 * test writes it first. Tests that edit game data first copy the assets folder and start from that
 * copy. The helpers read the left and right category strips, the element grids and the save.
 * Combine picks two categories, two elements and the equals button in the order the game needs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The earlier text-file game, level SAN_HUANG_WU_DI (scenes old_level, add_eles, xs_tut).
/// At the start the level has 人 (人物), 河 and 石頭 (自然), 樹 (植物).</summary>
public class OldGameTests : Play
{
    /// <summary>
    /// Prefix of every level file name: the save is this value plus "ele_now.txt", the recipes this
    /// value plus "form.txt".
    /// </summary>
    const string L = "SAN_HUANG_WU_DI";

    /// <summary>
    /// Each line of the save is an element and its category separated by a space, in the order they
    /// were found.
    /// </summary>
    string[] Progress() { return File.ReadAllLines(Path.Combine(Data, L + "ele_now.txt")); }

    /// <summary>
    /// Sprite names of the four visible category slots of strip n, where 1 is the left strip and 2
    /// the right; an empty slot reads "NONE".
    /// </summary>
    string[] Strip(int n) { return Enumerable.Range(1, 4).Select(i => SpriteAt("cata_" + n + "_" + i)).ToArray(); }

    /// <summary>
    /// Sprite names of the ten grid slots of side n; slots past the category's elements read
    /// "NONE".
    /// </summary>
    string[] Slots(int n) { return Enumerable.Range(1, 10).Select(i => SpriteAt("ele_" + n + "_" + i)).ToArray(); }

    /// <summary>Picks element a of the left strip's category ca and element b of the right strip's
    /// category cb (both 1-based slots of what is shown), then presses "=".</summary>
    void Combine(int ca, int a, int cb, int b)
    {
        // The getEle argument is the strip number followed by the slot, so Combine(1, 1, 3, 1)
        // sends "11" and "23". showEle takes a 0-based slot, hence a - 1. Categories are chosen
        // before elements because the element slots index into the grid that getEle fills.
        Run("call Canvas loadFile getEle 1" + ca, "call Canvas loadFile getEle 2" + cb,
            "call Canvas loadFile showEleOne " + (a - 1), "call Canvas loadFile showEleTwo " + (b - 1),
            "call ButtonEqu composeCal CalForm");
    }

    [Fact]
    public void EnterSeedsTheSaveAndPaintsTheStripsAndTheMap()
    {
        // A fresh start writes the four initial elements into the save.
        Start("old_level");
        Assert.Equal(new[] { "人 人物", "河 自然", "石頭 自然", "樹 植物" }, Progress());
        // Only three categories exist at the start, so the fourth slot is empty and both strips
        // show the same window.
        Assert.Equal(new[] { "人物", "自然", "植物", "NONE" }, Strip(1));
        Assert.Equal(Strip(1), Strip(2));
        // A found element's map entry shows no element icon and a "+" page sprite. An unfound one
        // shows its name with 1 or 0: here 1 matches elements whose two ingredients are already
        // found (水 from 人 and 河, 石器 from 人 and 石頭), while 草 needs 水 and 土.
        Assert.Equal("NONE", SpriteAt("pagePanel/p1/element河"));
        Assert.Equal("map河+", SpriteAt("pagePanel/p1/page河"));
        Assert.Equal("NONE", SpriteAt("pagePanel/p1/critical河"));
        Assert.Equal("水1", SpriteAt("pagePanel/p1/element水"));
        Assert.Equal("石器1", SpriteAt("pagePanel/p1/element石器"));
        Assert.Equal("草0", SpriteAt("pagePanel/p1/element草"));
        // Only the first map page is visible at the start.
        Assert.False(Shown("pagePanel/p2"));
        Assert.DoesNotContain("Exception", Printed());
    }

    [Fact]
    public void BrowseFillsTheGridsPicksAndOpensTheSettings()
    {
        Start("old_level");
        // 自然 (two elements) first: the left grid keeps no icon of it once 人物 is chosen.
        Run("call Canvas loadFile getEle 12", "call Canvas loadFile getEle 11", "call Canvas loadFile getEle 22");
        // The grid is padded to ten slots, and 人物 holds only 人.
        Assert.Equal(new[] { "人" }.Concat(Enumerable.Repeat("NONE", 9)), Slots(1));
        Assert.Equal(new[] { "河", "石頭" }.Concat(Enumerable.Repeat("NONE", 8)), Slots(2));
        // Slot 0 on the left and slot 1 on the right put 人 and 石頭 into the two calculator cells.
        Run("call Canvas loadFile showEleOne 0", "call Canvas loadFile showEleTwo 1");
        Assert.Equal("人", SpriteAt("Cal_ele_1"));
        Assert.Equal("石頭", SpriteAt("Cal_ele_2"));
        // A slot past the category's elements picks nothing.
        Run("call Canvas loadFile showEleTwo 2");
        Assert.Equal("石頭", SpriteAt("Cal_ele_2"));

        // Three presses toggle the settings panel open, closed and open again, and "show" prints
        // the triggers in that order.
        Run("call Canvas loadFile openSetting", "call Canvas loadFile openSetting", "call Canvas loadFile openSetting", "show function_panel");
        // Carriage returns are removed so the multi-line match holds whatever line ending the
        // output uses.
        Assert.Contains("trigger function_panel open\n  * trigger function_panel close\n  * trigger function_panel open", Printed().Replace("\r", ""));

        // reserve deletes the progress save and asks for the time-choose scene rather than loading
        // it at once.
        At<loadFile>("Canvas").reserve();
        Assert.False(File.Exists(Path.Combine(Data, L + "ele_now.txt")));
        Assert.Equal("time-choose", Engine.PendingScene);
    }

    [Fact]
    public void StripsScrollOnlyWithinTheFoundCategories()
    {
        // Writing the save before Start makes the level load five categories instead of seeding
        // the initial four.
        Directory.CreateDirectory(Data);
        File.WriteAllLines(Path.Combine(Data, L + "ele_now.txt"), new[] { "人 人物", "河 自然", "樹 植物", "石器 工具", "火 火焰" });
        Start("old_level");
        // Scrolling down at the first window does nothing.
        Run("call Canvas loadFile clickDown 1");
        Assert.Equal(new[] { "人物", "自然", "植物", "工具" }, Strip(1));
        // With five categories and four slots the window can move only one place, so the second
        // clickUp stays put.
        Run("call Canvas loadFile clickUp 1", "call Canvas loadFile clickUp 1");
        Assert.Equal(new[] { "自然", "植物", "工具", "火焰" }, Strip(1));
        // Each strip scrolls on its own; the right one has not moved.
        Assert.Equal(new[] { "人物", "自然", "植物", "工具" }, Strip(2));
        // Two clickDown presses bring the left strip back to the first window and no further.
        Run("call Canvas loadFile clickUp 2", "call Canvas loadFile clickDown 1", "call Canvas loadFile clickDown 1");
        Assert.Equal(new[] { "人物", "自然", "植物", "工具" }, Strip(1));
        Assert.Equal(new[] { "自然", "植物", "工具", "火焰" }, Strip(2));
        // The grid follows the category shown in that slot.
        Run("call Canvas loadFile getEle 24");
        Assert.Equal("火", SpriteAt("ele_2_1"));
    }

    [Fact]
    public void CombineShowsNoOrPlaysTheResultAndSavesANewOnceOnly()
    {
        Start("old_level");
        // 人 and 樹 have no recipe, so the result cell shows "no" and no animation panel opens.
        Combine(1, 1, 3, 1);
        Assert.Equal("no", SpriteAt("Cal_ele_res"));
        Assert.False(Shown("animePanel"));
        // The same pair twice: the animation plays both times, but 水 is saved only once.
        Combine(1, 1, 2, 1);
        Combine(1, 1, 2, 1);
        Assert.Equal("人從河裡打來了水", TextAt("animePanel/JIESHAO"));
        Assert.Equal(new[] { "人", "河", "水" }, new[] { "anime_e_1", "anime_e_2", "anime_res_1_over" }.Select(n => SpriteAt("animePanel/" + n)));
        Assert.Equal(1, Progress().Count(l => l == "水 自然"));
        Assert.Equal("map水+", SpriteAt("pagePanel/p1/page水"));
        // Plain "show" prints everything recorded since the last Printed call: the wrong sound
        // from the failed pair and one single-result animation trigger per successful combine.
        Run("show");
        string shown = Printed();
        Assert.Contains("sound wrong", shown);
        Assert.Equal(2, shown.Split("trigger animePanel ele11").Length - 1);
        Assert.DoesNotContain("Exception", shown);
    }

    [Fact]
    public void AnExplanationLineWithoutAPairIsSkipped()
    {
        // The copy keeps the appended line out of the shared assets.
        string assets = CopyAssets();
        // A one-field line must be skipped rather than break the lookup, so 人 and 河 still find
        // their explanation.
        File.AppendAllText(Path.Combine(assets, L + "exp.txt"), "倒進陶罐裡\r\n");
        Start("old_level", assets);
        Combine(1, 1, 2, 1);
        Assert.Equal("人從河裡打來了水", TextAt("animePanel/JIESHAO"));
        Assert.DoesNotContain("Exception", Printed());
    }

    [Fact]
    public void APairWithTwoOrThreeResultsPlaysItsOwnAnimationAndSavesEach()
    {
        Start("old_level");
        // 人 and 石頭 give two results, which fill the second and third result slots.
        Combine(1, 1, 2, 2);
        Assert.Equal(new[] { "石器", "火" }, new[] { "anime_res_2_over", "anime_res_3_over" }.Select(n => SpriteAt("animePanel/" + n)));
        // 工具 now fills the strip's fourth slot; 火焰, the fifth category, stays off screen until
        // scrolled.
        Assert.Equal(new[] { "人物", "自然", "植物", "工具" }, Strip(1));
        // Order within a pair does not matter: 河 then 人 makes 水, found here for the first time.
        // Next, 石頭 and 河 make 土, so 自然 lists 河, 石頭, 水, 土 and slots 3 and 4 are 水 and 土.
        Combine(2, 1, 1, 1);
        Combine(2, 2, 2, 1);
        Combine(2, 3, 2, 4);
        Assert.Equal("水土相合，萬物生長", TextAt("animePanel/JIESHAO"));
        Assert.Equal(new[] { "泥", "草", "魚" }, new[] { "anime_res_1_over", "anime_res_2_over", "anime_res_3_over" }.Select(n => SpriteAt("animePanel/" + n)));
        // Results are appended in the order found after the four initial lines, each result of a
        // multi-result pair on its own line.
        Assert.Equal(new[] { "石器 工具", "火 火焰", "水 自然", "土 自然", "草 植物", "泥 自然", "魚 動物" }, Progress().Skip(4));
        // Two results trigger ele22 and three trigger ele33, apart from the single-result trigger.
        Run("show animePanel");
        string shown = Printed();
        Assert.Contains("trigger animePanel ele22", shown);
        Assert.Contains("trigger animePanel ele33", shown);
    }

    [Fact]
    public void HintsAndTheMapShowWhatCanBeMade()
    {
        Start("old_level");
        // The game picks the hinted element among those makeable now, so the test reads it back
        // from the sprite and looks up its hint in a table of the four makeable at the start.
        Run("call HintButton getHint openHintP");
        string made = SpriteAt("HintButton/hintPanel/Hint_res");
        Assert.Equal("想一想怎么样可以得到" + made, TextAt("HintButton/hintPanel/HintText"));
        // The first hint slot shows "ASK" until more hints are asked for.
        Assert.Equal("ASK", SpriteAt("HintButton/hintPanel/Hint_1"));
        Run("call HintButton getHint showMoreHint");
        var hints = new System.Collections.Generic.Dictionary<string, string>
        {
            ["水"] = "人到河邊取水", ["土"] = "河水沖石成土", ["石器"] = "人來打磨石頭", ["火"] = "石頭相擊生火",
        };
        Assert.Equal(hints[made], TextAt("HintButton/hintPanel/HintText"));
        Run("call HintButton getHint closeHint");
        Assert.False(Shown("HintButton/hintPanel"));

        // Clicking an unmakeable element on the map shows a cannot-make message and its 0 sprite
        // in the result panel.
        Run("call pagePanel pageManager clickMAP 草");
        Assert.Equal("你目前还无法合成这个元素：草", TextAt("animePanel/JIESHAO"));
        Assert.Equal("草0", SpriteAt("animePanel/anime_res_1_over"));
        // Clicking a makeable one makes it the hint's target.
        Run("call pagePanel pageManager clickMAP 石器", "call HintButton getHint showMoreHint");
        Assert.Equal("石器", SpriteAt("HintButton/hintPanel/Hint_res"));
        Assert.Equal("人來打磨石頭", TextAt("HintButton/hintPanel/HintText"));

        // Page 2 is the last page, so the second up stays on it, and page 1 is hidden.
        Run("call pagePanel pageManager up", "call pagePanel pageManager up");
        Assert.Equal("2", TextAt("pagePanel/page_num"));
        Assert.False(Shown("pagePanel/p1"));
        // 土 can be made from 河 and 石頭; 木材 and 魚 cannot yet.
        Assert.Equal(new[] { "土1", "木材0", "魚0" }, new[] { "土", "木材", "魚" }.Select(n => SpriteAt("pagePanel/p2/element" + n)));
        // Likewise the second down stays on page 1.
        Run("call pagePanel pageManager down", "call pagePanel pageManager down");
        Assert.Equal("1", TextAt("pagePanel/page_num"));
        Assert.True(Shown("pagePanel/p1"));
        Assert.DoesNotContain("Exception", Printed());
    }

    [Fact]
    public void TheMapFollowsWhatIsFoundOnAnyPageAndTheHintWaitsWhenNothingIsLeft()
    {
        Start("old_level");
        // 土 is found while page 1 shows; 石器 becomes found too, so 木材 can be made.
        Combine(2, 2, 2, 1);
        Combine(1, 1, 2, 2);
        // Page 2 was hidden when 土 and 石器 were found, yet its entries were updated: 土 is found and
        // 木材 turns to 1.
        Run("call pagePanel pageManager up");
        Assert.Equal(new[] { "NONE", "木材1", "魚0" }, new[] { "土", "木材", "魚" }.Select(n => SpriteAt("pagePanel/p2/element" + n)));
        Assert.Equal("map土+", SpriteAt("pagePanel/p2/page土"));

        // A save holding every element of the game's ele.txt except its first line.
        File.WriteAllLines(Path.Combine(Data, L + "ele_now.txt"), File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, L + "ele.txt")).Skip(1));
        Start("old_level");
        // With nothing left to make, the hint panel still opens, but its text is empty.
        Run("call HintButton getHint openHintP");
        Assert.True(Shown("HintButton/hintPanel"));
        Assert.Equal("", TextAt("HintButton/hintPanel/HintText"));
        // Restarting with an existing save leaves its 12 lines as they are.
        Assert.Equal(12, Progress().Length);
    }

    [Fact]
    public void LformSeedsTheSavedRecipesOnce()
    {
        Start("old_level");
        // Calling Lform twice must not duplicate lines. The file holds 12 recipes, each written as
        // two ingredients followed by the result.
        Run("call Canvas formulaLoad Lform", "call Canvas formulaLoad Lform");
        string[] forms = File.ReadAllLines(Path.Combine(Data, L + "form.txt"));
        Assert.Equal(12, forms.Length);
        Assert.Equal("河 人 水", forms[0]);
        Assert.Equal("魚 火 熟食", forms[11]);
    }

    [Fact]
    public void TheEditorAddsALevelElementsAndRecipesThatThePlayReads()
    {
        string assets = CopyAssets();
        Start("add_eles", assets);
        // makeNew adds the typed level to the dropdown and appends it to GUANQIA_info.txt with
        // CRLF endings.
        Run("type Canvas/Text_gq_n XIA_SHANG", "call Canvas addEles makeNew");
        Assert.Equal(new[] { L, "XIA_SHANG" }, At<UnityEngine.UI.Dropdown>("Canvas/DropdownGQ").options.Select(o => o.text));
        Assert.EndsWith(L + "\r\nXIA_SHANG\r\n", File.ReadAllText(Path.Combine(assets, "GUANQIA_info.txt")));

        // The toggle also lists the element in ele_init.txt, and the map number 2 goes into
        // ele_map.txt.
        Run("type Canvas/Text_ele_n 陶", "type Canvas/Text_cata_n 工具", "toggle Canvas/Toggle", "type Canvas/Text_map_n 2", "call Canvas addEles save");
        Assert.Equal("已添加陶 工具", TextAt("Canvas/hint"));
        // Two results give two recipe lines sharing the pair, while the hint is written once. No
        // explanation was typed, so exp.txt keeps its old last line.
        Run("type Canvas/Text_ele_n 土", "type Canvas/Text_ele2_n 火", "type Canvas/Text_res_n 陶", "type Canvas/Text_res2_n 磚",
            "type Canvas/Texthint 用火燒土", "call Canvas addEles savef");
        Assert.Equal("已添加土 火相关公式", TextAt("Canvas/hint"));
        // Joins the last n lines of a level file with "|" for one comparison.
        string Last(string file, int n) { return string.Join("|", File.ReadAllLines(Path.Combine(assets, L + file)).TakeLast(n)); }
        Assert.Equal("魚 動物|陶 工具", Last("ele.txt", 2));
        Assert.Equal("樹 植物|陶 工具", Last("ele_init.txt", 2));
        Assert.Equal("魚 2|陶 2", Last("ele_map.txt", 2));
        Assert.Equal("樹 石器 木材|土 火 陶|土 火 磚", Last("form.txt", 3));
        Assert.Equal("樹 石器 用石器砍樹|土 火 用火燒土", Last("hint.txt", 2));
        Assert.Equal("樹 石器 石器砍下樹木，得到木材", Last("exp.txt", 1));

        // The new initial element's category is in the strips of a fresh save.
        Start("old_level", assets);
        Assert.Equal(new[] { "人物", "自然", "植物", "工具" }, Strip(1));
    }

    [Fact]
    public void TheEditorWritesOnlyTheLinesTyped()
    {
        string assets = CopyAssets();
        Start("add_eles", assets);
        // With no toggle and no map number, ele_init.txt and ele_map.txt keep their last lines.
        Run("type Canvas/Text_ele_n 磚", "type Canvas/Text_cata_n 器物", "call Canvas addEles save");
        // The first ingredient field still holds 磚 from the previous step. Only the first and
        // third result fields are filled, giving two recipe lines, and an explanation but no hint
        // was typed.
        Run("type Canvas/Text_ele2_n 水", "type Canvas/Text_res_n 窯", "type Canvas/Text_res3_n 瓦", "type Canvas/Textexp 燒磚要水", "call Canvas addEles savef");
        string Last(string file) { return File.ReadAllLines(Path.Combine(assets, L + file)).Last(); }
        Assert.Equal("磚 器物", Last("ele.txt"));
        Assert.Equal("樹 植物", Last("ele_init.txt"));
        Assert.Equal("魚 2", Last("ele_map.txt"));
        Assert.Equal(new[] { "樹 石器 木材", "磚 水 窯", "磚 水 瓦" }, File.ReadAllLines(Path.Combine(assets, L + "form.txt")).TakeLast(3));
        Assert.Equal("樹 石器 用石器砍樹", Last("hint.txt"));
        Assert.Equal("磚 水 燒磚要水", Last("exp.txt"));
    }

    [Fact]
    public void TheTutorialWalksItsPicturesLinesAndStepsEachOnItsOwnTap()
    {
        Start("xs_tut");
        // first_tap and then pic_goto hide overlay ZS1 and open the dialog on the second picture.
        Run("call XS XS first_tap", "call XS XS pic_goto");
        Assert.False(Shown("XS/ZS1"));
        Assert.True(Shown("XS/Dialog"));
        Assert.False(Shown("XS/xs1T"));
        Assert.Equal("XS2", SpriteAt("XS/xs1"));
        Assert.Equal("這裡是哪裡?我是誰?", TextAt("XS/Dialog/DLText"));
        // Three more pic_goto taps advance the picture to XS4 with its line.
        Run("call XS XS pic_goto", "call XS XS pic_goto", "call XS XS pic_goto");
        Assert.Equal("XS4", SpriteAt("XS/xs1"));
        Assert.Equal("玩家: 你又是誰?", TextAt("XS/Dialog/DLText"));
        // Two more taps hide the picture and show the face.
        Run("call XS XS pic_goto", "call XS XS pic_goto");
        Assert.False(Shown("XS/xs1"));
        Assert.True(Shown("XS/face"));
        Assert.Equal("夏洛特:你現在所在的時間為史前時代", TextAt("XS/Dialog/DLText"));

        // The numbers of the overlays ZS1 to ZS13 that are showing.
        int[] Overlays() { return Enumerable.Range(1, 13).Where(n => Shown("XS/ZS" + n)).ToArray(); }
        string[] taps = { "first_tap", "ren_tap", "shi_tap", "shangren", "shangshi", "hit_tap", "back_tap" };
        // The tap each of the 13 steps waits for, in order.
        string[] steps = { "first_tap", "first_tap", "ren_tap", "shi_tap", "first_tap", "shangren", "shangshi", "first_tap", "first_tap", "first_tap", "hit_tap", "back_tap", "first_tap" };
        for (int i = 0; i < steps.Length; i++)
        {
            // Every other tap is tried first and must not advance. Before step i only overlay i
            // shows (none before the first step), and the right tap then shows overlay i + 1
            // alone.
            foreach (string other in taps.Where(t => t != steps[i])) Run("call XS XS " + other);
            Assert.Equal(i == 0 ? new int[0] : new[] { i }, Overlays());
            Run("call XS XS " + steps[i]);
            Assert.Equal(new[] { i + 1 }, Overlays());
        }
        Assert.Equal("夏洛特:現在就來破解關卡吧~~~", TextAt("XS/Dialog/DLText"));
        // After the last step, one more first_tap hides the whole tutorial.
        Run("call XS XS first_tap");
        Assert.False(Shown("XS"));

        // W, E and R set the anim bools 1 to 3.
        Run("key W", "key E", "key R", "show anim");
        Assert.Contains("bool anim 1=True\n  * bool anim 2=True\n  * bool anim 3=True", Printed().Replace("\r", ""));
    }
}
