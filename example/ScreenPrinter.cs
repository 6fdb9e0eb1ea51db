/*
 * Show gathers one text report and writes it to the console between a start and an end line: the
 * active panels with their mask state, then buttons, controls and on-screen texts, then the board
 * and the library components. One rule decides what behind a panel is listed: with the game panel
 * open or no panel open, everything counts; otherwise only what sits under a UIPanel. Cells
 * exposes the displayer's grid, which Commands also indexes by x and y.
 */
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElbeMex;
using ElbeMex.ChessBoard;
using ElbeMex.ChessBoard.Example;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "screen" of the stand-in, which draws nothing: what the show command prints. The open
/// panels, the buttons, every visible text on the screen, and while the game panel is open the
/// board area in front: the Gomoku board, read from the piece objects under each cell, with the
/// tips on it.
/// </summary>
static class ScreenPrinter
{
    /// <summary>
    /// Null when no GomokuDisplayer exists; Board then prints nothing, and indexing the null grid
    /// in Commands throws an exception it reports as a bad command.
    /// </summary>
    public static Array2D<GameObject> Cells() => Object.FindObjectOfType<GomokuDisplayer>()?.GridGos;

    public static void Show()
    {
        var text = new StringBuilder("== screen ==\n");
        text.Append("panels:").AppendLine(string.Concat(Object.FindObjectsOfType<UIPanel>().Select(Panel)));
        bool gameOpen = Object.FindObjectOfType<GamePanel>() != null;
        bool panelOpen = Object.FindObjectOfType<UIPanel>() != null;
        // Example: an exit popup over the start panel gives gameOpen false and panelOpen true, so
        // a button outside every UIPanel is left out.
        bool Shown(Transform t) => gameOpen || !panelOpen || OnPanel(t);
        var buttons = Object.FindObjectsOfType<Button>().Where(b => Shown(b.transform)).ToArray();
        // Each button shows its label, " (off)" when not interactable, and its colour only when
        // its Image is not plain white.
        text.Append("buttons:").AppendLine(string.Concat(buttons.Select(b =>
            " " + b.name + Quote(b.GetComponentInChildren<Text>()) + (b.interactable ? "" : " (off)") + Colour(b.GetComponent<Image>()))));
        if (gameOpen || !panelOpen) text.Append("controls:").AppendLine(string.Concat(Controls()));
        // A text is skipped when its alpha is 0.01 or less, when it is empty, when it lies behind
        // a panel, or when it is a listed button's label, already quoted in the buttons line.
        foreach (var label in Object.FindObjectsOfType<Text>().Where(t => Visible(t) && t.text != "" && Shown(t.transform)
            && !buttons.Any(b => t.transform.parent == b.transform)))
        {
            var p = label.transform.position;
            // At 1920 by 1080, Screen.width / 2 is 960, so a text at x 1000 or y -600 counts as
            // off screen and is skipped.
            if (Math.Abs(p.x) > Screen.width / 2 || Math.Abs(p.y) > Screen.height / 2) continue;
            // The parent part is empty for a text with no parent.
            text.AppendLine($"text {label.transform.parent?.name}/{label.name}{Quote(label)} at ({p.x:0}, {p.y:0})");
        }
        Board(text);
        Library(text);
        Console.Write(text.Append("== end ==\n").ToString());
    }

    static bool Visible(Graphic g) => g.color.a > 0.01f;

    /// <summary>The library's components, as the screen shows them.</summary>
    static void Library(StringBuilder text)
    {
        foreach (var arrow in Object.FindObjectsOfType<Arrow>())
        {
            var line = arrow.transform.Find("Line");
            var head = arrow.transform.Find("ArrowHead");
            text.AppendLine($"arrow {arrow.name} from {arrow.Start} to {arrow.End}: turned {arrow.transform.rotation.zAngle:0.0}, line {line.localScale.x:0.0} long at {line.localPosition.x:0.0}, head at {head.localPosition.x:0.0}, colour {line.GetComponent<SpriteRenderer>().color}");
        }
        foreach (var drag in Object.FindObjectsOfType<Dragable>()) text.AppendLine($"{drag.name} at {drag.transform.position}");
        foreach (var drag in Object.FindObjectsOfType<DragableUI>()) text.AppendLine($"{drag.name} at {drag.transform.position}");
        foreach (var tip in Object.FindObjectsOfType<ShowWhenPointOn>()) text.AppendLine($"{tip.name}: {tip.ShowingGO.name} {(tip.ShowingGO.activeSelf ? "shown" : "hidden")}");
        foreach (var mesh in Object.FindObjectsOfType<ElbeMex.Note.MeshNote>()) text.AppendLine($"{mesh.name} vertices {string.Join(" ", mesh.GetComponent<MeshFilter>().mesh.vertices)}");
    }

    /// <summary>
    /// Channels are scaled and truncated, not rounded: a yellow green of 0.92 gives 234.6, printed
    /// as EA; alpha is not printed.
    /// </summary>
    static string Colour(Image image) => image == null || image.color == Color.white ? "" :
        $" #{(int)(image.color.r * 255):X2}{(int)(image.color.g * 255):X2}{(int)(image.color.b * 255):X2}";

    /// <summary>
    /// A value past the end of the options prints only the number: a dropdown with no options and
    /// value 0 prints as its name and =0.
    /// </summary>
    static IEnumerable<string> Controls() =>
        Object.FindObjectsOfType<Dropdown>().Select(d => $" {d.name}={d.value}" + (d.value < d.options.Count ? $" \"{d.options[d.value].text}\"" : ""))
        .Concat(Object.FindObjectsOfType<InputField>().Select(f => $" {f.name} \"{f.text}\""))
        .Concat(Object.FindObjectsOfType<Toggle>().Select(t => $" {t.name} {(t.isOn ? "on" : "off")}"));

    /// <summary>Outside the game panel, what is not on an open panel lies behind the panel.</summary>
    static bool OnPanel(Transform t) => t != null && (t.GetComponent<UIPanel>() != null || OnPanel(t.parent));

    /// <summary>
    /// Newlines are escaped so each item stays on one output line.
    /// </summary>
    static string Quote(Text t) => t == null ? "" : " \"" + t.text.Replace("\n", "\\n") + "\"";

    static string Panel(UIPanel panel)
    {
        string state = "";
        if (panel is UIPanelWithFader fader && fader.Masks.Length > 0)
        {
            // A mask counts as open when inactive or squashed below 0.01 on either axis; closed
            // only when every mask is at exactly scale one; anything between reads as moving.
            bool Open(RectTransform m) => !m.gameObject.activeSelf || m.localScale.x < 0.01f || m.localScale.y < 0.01f;
            state = fader.Masks.All(Open) ? " (masks open)" : fader.Masks.All(m => m.localScale == Vector3.one) ? " (masks closed)" : " (masks moving)";
        }
        // For a popup this replaces any mask state with its black mask's alpha, to two decimals.
        if (panel is PopupUIPanel popup) state = $" (mask {popup.img_BlackMask.color.a:0.00})";
        return " " + panel.name + state;
    }

    static void Board(StringBuilder text)
    {
        var cells = Cells();
        // The board is printed only while the game panel is active.
        if (cells == null || Object.FindObjectOfType<GamePanel>() == null) return;
        var tips = new Dictionary<string, List<Vector2Int>>();
        var board = new char[cells.Width, cells.Height];
        cells.Foreach((cell, x, y) =>
        {
            // Every cell starts as '.', and Tip may overwrite it with X or O through the ref
            // argument.
            board[x, y] = '.';
            foreach (Transform child in cell.transform)
            {
                // Inactive children are skipped, so hidden tips and stones leave no trace.
                if (!child.gameObject.activeSelf) continue;
                string tip = Tip(child, ref board[x, y]);
                if (tip == null) continue;
                if (!tips.ContainsKey(tip)) tips[tip] = new List<Vector2Int>();
                tips[tip].Add(new Vector2Int(x, y));
            }
        });
        text.AppendLine("board:");
        // The column header shows x modulo 10, so column 12 is headed 2.
        text.AppendLine("    " + string.Join(" ", Enumerable.Range(0, cells.Width).Select(x => (x % 10).ToString())));
        // Rows run from the top index down so y grows upward as printed; row numbers are padded to
        // three characters.
        for (int y = cells.Height - 1; y >= 0; y--)
        {
            text.Append(y.ToString().PadLeft(3)).Append(' ');
            text.AppendLine(string.Join(" ", Enumerable.Range(0, cells.Width).Select(x => board[x, y])));
        }
        // Tips are grouped by name, each followed by the cells holding it, in the order they were
        // first met.
        text.Append("tips:").AppendLine(string.Concat(tips.Select(t => " " + t.Key + " " + string.Join(" ", t.Value) + ";")));
        if (cells.Any(c => Visible(c.GetComponent<Image>())))
        {
            text.AppendLine("cell colours:");
            for (int y = cells.Height - 1; y >= 0; y--)
                text.Append(y.ToString().PadLeft(3)).Append(' ').AppendLine(string.Join(" ",
                    Enumerable.Range(0, cells.Width).Select(x => Letter(cells[x, y].GetComponent<Image>()))));
        }
        foreach (var turns in Object.FindObjectsOfType<LeftTurnCountTip>())
        {
            // Counts the active children under the tip's piece container.
            text.AppendLine("turns left: " + turns.pieceTrans.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        }
    }

    /// <summary>A cell's own colour, as the AI debugger paints it: blacK, Green, Blue, Red, White.</summary>
    static char Letter(Image image)
    {
        if (!Visible(image)) return '.';
        var colours = new[] { (Color.black, 'K'), (Color.green, 'G'), (Color.blue, 'B'), (Color.red, 'R'), (Color.white, 'W') };
        // Only an exact colour match gets a letter; a visible colour not in the list yields the
        // tuple default, character zero.
        return colours.FirstOrDefault(c => c.Item1 == image.color).Item2;
    }

    /// <summary>A stone marks the board; anything else shown on a cell is a tip.</summary>
    static string Tip(Transform child, ref char cell)
    {
        var piece = child.GetComponent<MovingGomokuPiece>();
        if (piece != null)
        {
            var image = child.Find("Image").GetComponent<Image>();
            // A stone whose Image has any tint other than white is listed under win and does not
            // set the cell's letter.
            if (image.color != Color.white) return "win";
            // The sprite is compared by reference with the piece's black sprite; any other sprite
            // prints as O.
            cell = image.sprite == piece.black ? 'X' : 'O';
            return null;
        }
        var picture = child.GetComponent<Image>();
        if (picture == null || !Visible(picture)) return null;
        var hover = child.GetComponent<CanAddTip>();
        if (hover != null)
        {
            // Checked in this order: the delete sprite first, then the red and blue colours, and
            // only then which stone sprite is shown.
            if (picture.sprite == hover.deleteSprite) return "hover delete";
            if (picture.color == hover.red) return "hover red";
            if (picture.color == hover.moveBlue) return "hover blue";
            return picture.sprite == hover.blackPiece ? "hover black" : "hover white";
        }
        if (child.name == "LastTip") return "last";
        if (child.name == "MoveTip") return "moved-from";
        // Any other visible child is listed under its own name.
        return child.name.StartsWith("CanMoveTip") ? "target" : child.name;
    }
}
