/*
 * Builds the whole Gomoku scene in one pass of Build: shared assets first (two stone sprites, five
 * registered clips, the Piece and CanMoveTip prefabs and the grid asset), then a Canvas holding
 * the board and five panels, with every component's fields and button callbacks set by direct
 * assignment. The same sprite objects and colour values go to several components (the piece
 * prefab, CanAddTip, GomokuMover, PlayerTip), so reference and value comparisons between them
 * hold. BuildEditor runs late, after the record field exists. The panels are switched off only as
 * the final step, once everything under them is made and wired.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeMex;
using ElbeMex.ChessBoard.Example;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The Gomoku scene: the board with its players and tips (active from the start, since
/// GomokuGameController.Awake looks them up), the UI panels (hidden until shown) and the
/// prefabs, sprites and sounds the scripts load.
/// </summary>
static class GomokuScene
{
    /// <summary>
    /// One string per help page: Build makes one Page text per entry, 1920 apart, and passes the
    /// entry count to the scroll view as totalItemNum, so adding an entry adds a page with no other
    /// edit.
    /// </summary>
    static readonly string[] HelpPages =
    {
        "黑白双方轮流落子，四子连成一线者获胜。",
        "落子处周围八格内不能有己方棋子。",
        "点击己方棋子，可以沿直线滑动到空位。",
        "白方有一次不受限制的落子，第五回合后失效。",
    };

    /// <summary>The board editor's options, reached in edit mode; its input fields come after
    /// the record field, which FindObjectOfType&lt;InputField&gt; is to find.</summary>
    static void BuildEditor(Transform edit, CanAddTip canAddTip)
    {
        // PuzzleEditorOption sits on the edit panel itself, so the buttons made below are its
        // children and are shown or hidden with it.
        var options = edit.gameObject.AddComponent<PuzzleEditorOption>();
        options.yellow = new Color(1, 0.92f, 0.016f);
        UI<Dropdown>("PuzzleList", edit);
        // Select hands each lambda its own index parameter, so the three buttons call
        // ChangeEditOption with 0, 1 and 2; ToArray makes the buttons now rather than when the
        // array is first read.
        options.btn_Options = new[] { "空", "黑", "白" }.Select((label, i) =>
            Button("ChangeEditOption" + i, edit, label, () => options.ChangeEditOption(i))).ToArray();
        Button("ClickLoad", edit, "读取", options.ClickLoad);
        Button("ClickReturn", edit, "返回", options.ClickReturn);
        Button("AddPuzzle", edit, "新增关卡", options.AddPuzzle);
        Button("ClickWrite", edit, "保存", options.ClickWrite);
        for (int i = 0; i < 4; i++)
        {
            // The loop variable is copied before capture: a lambda capturing i itself would share
            // the one loop variable and see 4, its value after the loop, on every click.
            int direction = i;
            // Each label is the Direction name for 0 to 3, so the button text follows that enum's
            // member order.
            Button("ClickMove" + i, edit, ((Direction)i).ToString(), () => options.ClickMove(direction));
        }
        Button("ClickReverse", edit, "黑白互换", options.ClickReverse);
        Button("ClickHorizontalFlip", edit, "上下翻转", options.ClickHorizontalFlip);
        Button("ClickVerticalFlip", edit, "左右翻转", options.ClickVerticalFlip);
        options.tog_IsPlayerBlack = UI<Toggle>("tog_IsPlayerBlack", edit);
        // The toggles are named 1 to 3 but stored at indexes 0 to 2 of togs_TurnCount.
        options.togs_TurnCount = Enumerable.Range(1, 3).Select(i => UI<Toggle>("tog_TurnCount" + i, edit)).ToArray();
        options.input_Description = UI<InputField>("input_Description", edit);
        options.input_Difficulty = UI<InputField>("input_Difficulty", edit);
        // The editor gets the same CanAddTip object that Build placed on the board, not a copy.
        UI<GomokuEditor>("GomokuEditor", edit).canAddTip = canAddTip;
    }

    public static void Build()
    {
        // These two sprite objects are reused by every component below that draws or compares
        // stones; ScreenPrinter tells black from white by comparing an image's sprite with the
        // piece's black field.
        var black = Sprite("BlackPiece");
        var white = Sprite("WhitePiece");
        // Each clip is registered under its Audio/ path and kept nowhere else here.
        foreach (var sound in new[] { "Button", "Error", "Restart", "Add", "Move" }) Clip("Audio/" + sound);

        // The piece prefab has no parent and a child named Image; ScreenPrinter.Tip finds that
        // child by this exact name, so renaming it breaks the board printout.
        var piece = UI("Piece", null, typeof(MovingGomokuPiece));
        UI("Image", piece.transform, typeof(Image));
        piece.GetComponent<MovingGomokuPiece>().black = black;
        piece.GetComponent<MovingGomokuPiece>().white = white;
        Resources.Register("Prefab/Piece", piece);
        // ScreenPrinter lists any cell child whose name starts with CanMoveTip as a target, so
        // this prefab's name is part of that output.
        Resources.Register("Prefab/CanMoveTip", UI("CanMoveTip", null, typeof(Image)));
        var grid = UI("Grid", null, typeof(Image), typeof(GomokuGrid));
        // A zero alpha keeps the grid cells invisible; ScreenPrinter prints its cell-colour block
        // only once some cell's alpha rises above 0.01.
        grid.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        Host.MakeAsset(grid);

        var canvas = UI("Canvas", null).transform;
        // GameManager and UIManager are plain objects at the scene root, outside the canvas.
        new GameObject("GameManager").AddComponent<GameManager>();
        var uiManager = new GameObject("UIManager").AddComponent<UIManager>();

        var board = UI("Board", canvas).transform;
        var controller = UI<GomokuGameController>("GomokuGameController", board);
        var displayer = UI<GomokuDisplayer>("Chessboard", board);
        displayer.gridPrefab = grid;
        displayer.piecePrefab = piece;
        displayer.winColor = new Color(1, 0.84f, 0);
        // Both tips start hidden under Chessboard; ScreenPrinter.Tip reports them as last and
        // moved-from by these exact names.
        displayer.LastTipGo = Hidden(UI("LastTip", displayer.transform, typeof(Image)));
        displayer.MoveTipGo = Hidden(UI("MoveTip", displayer.transform, typeof(Image)));
        // img_MoveTip is MoveTipGo's own Image, fetched after the object is made.
        displayer.img_MoveTip = displayer.MoveTipGo.GetComponent<Image>();

        var canAddTip = UI("CanAddTip", board, typeof(Image), typeof(CanAddTip)).GetComponent<CanAddTip>();
        // The hover tip starts fully transparent, so it counts as not shown until a script gives
        // it a visible colour.
        canAddTip.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        canAddTip.blackPiece = black;
        canAddTip.whitePiece = white;
        canAddTip.deleteSprite = Sprite("Delete");
        // Half alpha for all three; ScreenPrinter compares the tip's colour with red and moveBlue
        // by value to name the hover state.
        canAddTip.red = new Color(1, 0, 0, 0.5f);
        canAddTip.moveBlue = new Color(0, 0.5f, 1, 0.5f);
        canAddTip.translucent = new Color(1, 1, 1, 0.5f);

        var modeOption = UI<ModeOption>("ModeOption", board);
        // An empty label and a null callback: Button adds no click listener in that case.
        modeOption.button = Button("btn_Mode", modeOption.transform, "", null);
        // GameOption and EditOption are made under the board as siblings of ModeOption, not under
        // it.
        modeOption.GameOptionGo = UI("GameOption", board);
        modeOption.EditOptionGo = UI("EditOption", board);
        var mover = UI<GomokuMover>("GomokuMover", modeOption.GameOptionGo.transform);
        mover.canAddTipGo = canAddTip.gameObject;
        mover.canAddTip = canAddTip;
        mover.blackPiece = black;
        mover.whitePiece = white;
        // Color is a struct, so the mover receives copies equal to CanAddTip's values at build
        // time; a later change to one does not reach the other.
        mover.red = canAddTip.red;
        mover.moveBlue = canAddTip.moveBlue;
        mover.translucent = canAddTip.translucent;

        // Made with a null callback, so no listener is attached here.
        UI<AIController>("AIController", board).btn_StopThinking = Button("btn_StopThinking", board, "停止思考", null);

        var puzzleTip = UI("PuzzleTip", board);
        // The Pieces child is empty at build time; ScreenPrinter's turns-left count is the number
        // of active children under it.
        puzzleTip.AddComponent<LeftTurnCountTip>().pieceTrans = UI("Pieces", puzzleTip.transform).transform;

        var playerTip = UI<PlayerTip>("PlayerTip", board);
        playerTip.black = black;
        playerTip.white = white;
        playerTip.warningColor = Color.red;
        UI("img_Piece", playerTip.transform, typeof(Image));
        Text("Text", UI("TurnTip", playerTip.transform).transform, "");
        Text("txt_Child", playerTip.transform, "");

        var start = UI<StartPanel>("StartPanel", canvas);
        start.Masks = Masks(start.transform);
        // Three Text objects named Title0 to Title2, one per character, stored in that order.
        start.trans_Title = new[] { "四", "子", "棋" }.Select((t, i) => Text("Title" + i, start.transform, t).transform).ToArray();
        start.titleMask = UI("TitleMask", start.transform, typeof(Image));
        Button("ToLocalMode", start.transform, "双人模式", start.ToLocalMode);
        Button("ToAIMode", start.transform, "人机模式", start.ToAIMode);
        Button("ToPuzzleMode", start.transform, "残局模式", start.ToPuzzleMode);
        Button("ToHelpPage", start.transform, "帮助", start.ToHelpPage);
        Button("ToInfoPage", start.transform, "关于", start.ToInfoPage);

        var game = UI<GamePanel>("GamePanel", canvas);
        game.Masks = Masks(game.transform);
        // The game panel holds the board object even though the board is a sibling of the panel
        // under the canvas.
        game.goChessboard = board.gameObject;
        game.goPuzzleTip = puzzleTip;
        game.txt_ModeTip = Text("txt_ModeTip", game.transform, "");
        game.goMainOption = UI("MainOption", game.transform);
        Button("ClickHome", game.goMainOption.transform, "主页", game.ClickHome);
        Button("ClickUndo", game.goMainOption.transform, "悔棋", game.ClickUndo);
        Button("ClickRestart", game.goMainOption.transform, "重新开始", game.ClickRestart);
        game.goAIOption = UI("AIOption", game.transform);
        Button("SwitchPlayer", game.goAIOption.transform, "交换先后手", game.SwitchPlayer);
        // Index 0 is the lower-level button and index 1 the higher one.
        game.btns_AILevel = new[]
        {
            Button("LowerAILevel", game.goAIOption.transform, "<", game.LowerAILevel),
            Button("HigherAILevel", game.goAIOption.transform, ">", game.HigherAILevel),
        };
        game.txt_CurrentLevel = Text("txt_CurrentLevel", game.goAIOption.transform, "");

        var help = UI<HelpPanel>("HelpPanel", canvas);
        help.Masks = Masks(help.transform);
        var scroll = UI<SlideScrollView>("Pages", help.transform);
        // The content rect is one screen, 1920 by 1080, at the origin; pages are laid past it to
        // the right.
        var content = Rect(UI("Content", scroll.transform, typeof(HorizontalLayoutGroup)), 0, 0, 1920, 1080);
        scroll.GetComponent<ScrollRect>().content = content;
        scroll.horizontalLayoutGroup = content.GetComponent<HorizontalLayoutGroup>();
        // cellLength matches the page spacing below: page i sits at x = 1920 * i, so the third
        // page (i = 2) is at 3840.
        scroll.cellLength = 1920;
        scroll.totalItemNum = HelpPages.Length;
        for (int i = 0; i < HelpPages.Length; i++) Text("Page" + (i + 1), content, HelpPages[i]).transform.localPosition = new Vector3(1920 * i, 0);
        // The scroll view reports each page change to the help panel, which keeps its pageIndex
        // text.
        scroll.onPageIndexChanged.AddListener(help.UpdatePageIndex);
        help.pageIndex = Text("pageIndex", help.transform, "");
        help.btn_Last = Button("ToLastPage", help.transform, "上一页", scroll.ToLastPage);
        help.btn_Next = Button("ToNextPage", help.transform, "下一页", scroll.ToNextPage);
        help.btn_Exit = Button("BackToStart", help.transform, "返回", help.BackToStart);
        // The exit button exists from the start but begins hidden.
        help.btn_Exit.gameObject.SetActive(false);

        var exit = UI<ExitPopup>("ExitPopup", canvas);
        // Each popup has its own BlackMask image; ScreenPrinter prints that image's alpha as the
        // popup's mask state.
        exit.img_BlackMask = UI<Image>("BlackMask", exit.transform);
        Text("txt_Message", exit.transform, "返回主页？");
        Button("ClickConfirm", exit.transform, "确定", exit.ClickConfirm);
        Button("Hide", exit.transform, "取消", exit.Hide);

        var info = UI<InfoPopup>("InfoPopup", canvas);
        info.img_BlackMask = UI<Image>("BlackMask", info.transform);
        Text("txt_Info", info.transform, "四子棋：四子连线获胜，棋子可以滑动。");
        Button("Hide", info.transform, "关闭", info.Hide);

        // The record controls sit under the game panel while their buttons call the board's
        // controller.
        var records = UI("RecordOption", game.transform).transform;
        UI<InputField>("input_Record", records);
        Button("CopyStepsString", records, "复制步骤", controller.CopyStepsString);
        Button("InputRecord", records, "输入步骤", controller.InputRecord);
        Button("CopyPuzzleString", records, "复制棋局", controller.CopyPuzzleString);
        Button("InputPuzzleString", records, "输入棋局", controller.InputPuzzleString);

        var players = UI<PlayerOptionPage>("PlayerOption", game.transform);
        Dropdown("BlackPlayer", players.transform, players.ChangeBlackPlayer, "玩家", "AI");
        Dropdown("WhitePlayer", players.transform, players.ChangeWhitePlayer, "玩家", "AI");
        // A dropdown's value is the index into its options, so ChangeBlackPlayer and
        // ChangeWhitePlayer get 0 or 1 and ChangeAILevel 0 to 3.
        Dropdown("AILevel", players.transform, players.ChangeAILevel, "简单", "中等", "困难", "大师");

        // Called here, after RecordOption, rather than where EditOption is made, to keep the
        // ordering BuildEditor relies on.
        BuildEditor(modeOption.EditOptionGo.transform, canAddTip);
        UI("AIDebuger", board, typeof(AIDebuger));
        UI("CheckmateTester", board, typeof(CheckmateTester));

        // The list order is start, game, help, exit, info; the panels stay active while being
        // built and are switched off only here, after all children are wired.
        uiManager.PanelGOList = new List<GameObject> { start.gameObject, game.gameObject, help.gameObject, exit.gameObject, info.gameObject };
        uiManager.PanelGOList.ForEach(p => p.SetActive(false));
    }
}
