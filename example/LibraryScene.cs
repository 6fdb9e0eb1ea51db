using ElbeMex;
using ElbeMex.Note;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// One short example of the library's components: an arrow, a sprite and a UI image to drag, a
/// tooltip shown while the pointer is on its object, a jittering mesh and an event with a
/// persistent listener.
/// </summary>
static class LibraryScene
{
    public static void Build()
    {
        new GameObject("Main Camera", typeof(Camera)).transform.position = new Vector3(0, 0, -10);

        var arrow = new GameObject("Arrow", typeof(Arrow));
        new GameObject("ArrowHead", typeof(SpriteRenderer)).transform.SetParent(arrow.transform);
        new GameObject("Line", typeof(SpriteRenderer)).transform.SetParent(arrow.transform);
        new GameObject("ArrowDemo", typeof(ArrowDemo)).GetComponent<ArrowDemo>().arrow = arrow.GetComponent<Arrow>();

        new GameObject("Dragable", typeof(SpriteRenderer), typeof(Dragable)).transform.position = new Vector3(100, 100, 5);

        var canvas = UI("Canvas", null).transform;
        UI("DragableUI", canvas, typeof(Image), typeof(DragableUI)).transform.position = new Vector3(300, 300);

        var tip = UI("ShowWhenPointOn", canvas, typeof(Image), typeof(ShowWhenPointOn)).GetComponent<ShowWhenPointOn>();
        tip.ShowingGO = Text("Tooltip", tip.transform, "提示").gameObject;

        var quad = new Mesh { name = "Quad" };
        quad.vertices = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0.5f, 0.5f) };
        quad.triangles = new[] { 0, 2, 1, 2, 3, 1 };
        var mesh = new GameObject("MeshNote", typeof(MeshFilter), typeof(MeshRenderer));
        mesh.GetComponent<MeshFilter>().sharedMesh = quad;
        mesh.AddComponent<MeshNote>();

        var note = new GameObject("UnityActionNote").AddComponent<UnityActionNote>();
        UnityEventTools.AddPersistentListener(note.myEvent, note.PersistentPrint);
    }
}

/// <summary>The example's own script: at start it sets the arrow between two points, in red.</summary>
class ArrowDemo : MonoBehaviour
{
    public Arrow arrow;

    void Start() => arrow.SetArrow(new Vector3(100, 100), new Vector3(400, 500)).SetColor(Color.red);
}
