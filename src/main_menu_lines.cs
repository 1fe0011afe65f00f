/*
 * Builds an animated main-menu intro from Vectrosity lines. Start hides the buttons, stacks every
 * line end on its origin and creates the lines with a transparent shared material. Start_Grow then
 * runs a timed sequence that fades in the texts, tweens the line-end transforms outward with
 * iTween, draws a circle around each button point by point and pops the buttons in. FixedUpdate
 * redraws the lines from the current transform positions, so moving a transform is enough to
 * animate its line. Draw_Line_To_Skins and Reset_Line_To_Skins extend and retract a separate line
 * to the skins panel and play its item clips forward or backward.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

public class main_menu_lines : MonoBehaviour
{
	/// <summary>
	/// Shared by every line, so its alpha fades all of them at once.
	/// </summary>
	public Material mat;
	/// <summary>
	/// points[0] is the shared origin and points[1..] are line ends; there must be at least
	/// button_sprites.Length + 1 entries, and at most six, because FixedUpdate indexes the
	/// five-element line arrays up to points.Length - 2.
	/// </summary>
	public Transform[] points;
	/// <summary>
	/// Entry i is the local target for points[i + 1].
	/// </summary>
	public Transform[] destin_points;
	public Camera cam;
	public Transform[] button_sprites;
	public GameObject[] button_icons;
	public Transform[] circle_lines;

	public Transform play_btn;
	public TextMesh noble;
	public TextMesh level;

	/// <summary>
	/// Draw_Line_To_Skins plays entries 0 to 5, so at least six are needed.
	/// </summary>
	public Animation[] skins_anim;
	public Transform skin_point;
	public Transform skin_point_fix;
	/// <summary>
	/// Fixed first end of the skin line, and the place Reset_Line_To_Skins snaps skin_point back
	/// to.
	/// </summary>
	Vector3 skin_init;

	/// <summary>
	/// Two masks that the intro slides to local x -5 and 5.
	/// </summary>
	public Transform[] lvl_masks;

	public Transform header_point_down;
	public Transform header_point_down_destin;
	public Transform header_point_up;
	public Transform header_point_up_destin;

	private float line_width = 1;
	private VectorLine[] v_lines;
	private VectorLine[] v_circles;
	private VectorLine v_line_play;
	private VectorLine v_line_lvl;
	private VectorLine v_line_skins;
	private Vector3 header_fix_a;
	private Vector3 header_fix_b;
	bool header_line_up_draw = true;
	bool header_line_down_draw = true;
	bool circle_lines_draw = true;

	public Menu menu;

	void Start ()
	{
		for (int i = 0; i < button_sprites.Length; i++)
		{
			// Zero-scale buttons and ends stacked on the origin give every line zero length until
			// Start_Grow moves them.
			button_sprites[i].localScale = new Vector3 (0, 0, 0);
			points [i + 1].position = points [0].position;	// чтобы линии выехали за границы

			if (button_icons[i] != null) button_icons[i].SetActive(false);
		}

		// Every line shares mat, so this hides all of them until Start_Grow sets the alpha back to
		// 1.
		mat.SetColor("_Color", new Color(mat.color.r, mat.color.g, mat.color.b, 0));	// ставим нулевую прозрачность
		play_btn.localScale = new Vector3 (0, 0, 0);

		// Both points start at the header point; FixedUpdate keeps the first and replaces the
		// second, so the line grows as the point is tweened away.
		v_line_play = new VectorLine ("play_line", new[] {header_point_down.position, header_point_down.position}, mat, line_width, LineType.Continuous);
		v_line_lvl = new VectorLine ("lvl_line", new[] {header_point_up.position, header_point_up.position}, mat, line_width, LineType.Continuous);

		header_fix_a = header_point_up.position;
		header_fix_b = header_point_down.position;

		v_lines = new VectorLine[5];
		v_circles = new VectorLine[5];
		
		// Each line has exactly two points, origin then end; FixedUpdate relies on that when it
		// removes index 1 and appends the end's new position.
		v_lines[0] = new VectorLine ("line_1", new[] { points [0].position, points [1].position }, mat, line_width, LineType.Discrete);
		v_lines[1] = new VectorLine ("line_2", new[] { points [0].position, points [2].position }, mat, line_width, LineType.Discrete);
		v_lines[2] = new VectorLine ("line_3", new[] { points [0].position, points [3].position }, mat, line_width, LineType.Discrete);
		v_lines[3] = new VectorLine ("line_4", new[] { points [0].position, points [4].position }, mat, line_width, LineType.Discrete);
		v_lines[4] = new VectorLine ("line_5", new[] { points [0].position, points [5].position }, mat, line_width, LineType.Discrete);

		// Two placeholder points that Make_Circle clears before drawing.
		v_circles[0] = new VectorLine ("cicle_1", new[] { new Vector3 (0, 0, 0), new Vector3 (0, 0, 0) }, mat, line_width, LineType.Continuous, Joins.Weld);
		v_circles[1] = new VectorLine ("cicle_2", new[] { new Vector3 (0, 0, 0), new Vector3 (0, 0, 0) }, mat, line_width, LineType.Continuous, Joins.Weld);
		v_circles[2] = new VectorLine ("cicle_3", new[] { new Vector3 (0, 0, 0), new Vector3 (0, 0, 0) }, mat, line_width, LineType.Continuous, Joins.Weld);
		v_circles[3] = new VectorLine ("cicle_4", new[] { new Vector3 (0, 0, 0), new Vector3 (0, 0, 0) }, mat, line_width, LineType.Continuous, Joins.Weld);
		v_circles[4] = new VectorLine ("cicle_5", new[] { new Vector3 (0, 0, 0), new Vector3 (0, 0, 0) }, mat, line_width, LineType.Continuous, Joins.Weld);

		v_line_skins = new VectorLine ("line_6", new[] { skin_point.position, skin_point.position }, mat, line_width, LineType.Discrete);
		skin_init = skin_point.position;

		// Lines are drawn on a canvas tied to cam, on sorting layer UI, at plane distance 9 and
		// sorting order 1.
		VectorLine.SetCanvasCamera (cam);
		VectorLine.canvas.sortingLayerName = "UI"; 
		VectorLine.canvas.planeDistance = 9f;
		VectorLine.canvas.sortingOrder = 1;
		StartCoroutine (Start_Grow ());
	}

	void FixedUpdate()
	{
		// With six points this covers all five lines and circles; circles are only redrawn, since
		// Make_Circle fills their points.
		for (int i = 0; i < points.Length-1; i++)
		{
			v_lines [i].points3.RemoveAt (1);
			v_lines [i].points3.Add (points [i + 1].position);
			v_lines [i].Draw ();

			v_circles [i].Draw ();
		}

		v_line_play.points3.RemoveAt (1);
		v_line_play.points3.Add (header_point_down.position);
		v_line_play.Draw ();

		v_line_lvl.points3.RemoveAt (1);
		v_line_lvl.points3.Add (header_point_up.position);
		v_line_lvl.Draw ();

		// Rebuilt whole each step from the fixed start to the tweened end.
		v_line_skins.points3.Clear ();
		v_line_skins.points3.AddRange(new[]{skin_init, skin_point.position});
		v_line_skins.Draw ();
	}

	IEnumerator Start_Grow() 
	{
		// Timeline: after 3.2 s the texts and lines appear; 0.7 s later the lower header line
		// extends; 0.7 s later the play button, level text and line ends start; 0.5 s later the
		// masks and circles; 0.8 s later the buttons pop in, about 5.9 s after Start.
		yield return new WaitForSeconds (3.2f);
		// iTween calls noble_fade on this object with values from 0 to 1 over 2 s.
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 1, "time", 2f, "onupdate", "noble_fade", "easetype", iTween.EaseType.linear));
		// Alpha jumps straight to 1, so all lines appear together instead of fading.
		mat.SetColor("_Color", new Color(mat.color.r, mat.color.g, mat.color.b, 1));
		yield return new WaitForSeconds (0.7f);

		iTween.MoveTo (header_point_down.gameObject, iTween.Hash ("position", header_point_down_destin.position, "islocal", false, "time", 1f, "easetype", iTween.EaseType.easeInCirc));
		yield return new WaitForSeconds (0.7f);
		header_line_down_draw = false;

		iTween.ScaleTo (play_btn.gameObject, iTween.Hash ("scale", new Vector3 (1f, 1f, 1f), "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInBack));
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 1, "time", 3f, "onupdate", "level_fade", "easetype", iTween.EaseType.linear));

		for (int i = 0; i < points.Length - 1; i++)
		{
			// The move is local, so destin_points[i].localPosition is read as a position under the
			// parent of points[i + 1].
			iTween.MoveTo(points[i + 1].gameObject,
				iTween.Hash("position", destin_points[i].localPosition, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInCirc));		
		}

		iTween.MoveTo (header_point_up.gameObject, iTween.Hash ("position", header_point_up_destin.position, "islocal", false, "time", 1f, "easetype", iTween.EaseType.easeInCirc));
		yield return new WaitForSeconds (0.5f);
		header_line_up_draw = false;

		iTween.MoveTo (lvl_masks [0].gameObject, iTween.Hash ("x", -5, "islocal", true, "time", 3f, "easetype", iTween.EaseType.linear));
		iTween.MoveTo (lvl_masks [1].gameObject, iTween.Hash ("x", 5, "islocal", true, "time", 3f, "easetype", iTween.EaseType.linear));

		// Circle 0 starts at angle 30.85 radians and the others at 0; each is drawn around its
		// button's parent.
		StartCoroutine(Make_Circle (v_circles[0], 0.00001f, 0.65f, 30.85f, button_sprites[0].parent));
		StartCoroutine(Make_Circle (v_circles[1], 0.00001f, 0.65f, 0, button_sprites[1].parent));
		StartCoroutine(Make_Circle (v_circles[2], 0.00001f, 0.65f, 0, button_sprites[2].parent));
		StartCoroutine(Make_Circle (v_circles[3], 0.00001f, 0.65f, 0, button_sprites[3].parent));
		StartCoroutine(Make_Circle (v_circles[4], 0.00001f, 0.65f, 0, button_sprites[4].parent));
		yield return new WaitForSeconds (0.8f);
		for (int i = 0; i < button_sprites.Length; i++)
		{
			// Icons are shown at the same moment as the 0.1 s scale-up starts.
			iTween.ScaleTo (button_sprites [i].gameObject, iTween.Hash ("scale", new Vector3 (0.1727f, 0.1727f, 1), "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.easeInBack));
			if (button_icons[i] != null) button_icons[i].SetActive(true);

		}
	}

	/// <summary>
	/// iTween onupdate callback that changes only the alpha of the noble text; level_fade does the
	/// same for the level text.
	/// </summary>
	void noble_fade(float var)
	{
		noble.color = new Color(noble.color.r, noble.color.g, noble.color.b, var);
	}

	void level_fade(float var)
	{
		level.color = new Color(level.color.r, level.color.g, level.color.b, var);
	}

	/// <summary>
	/// Waits time seconds, bounces skin_point to skin_point_fix over 0.4 s, then plays the rotate
	/// clips forward in two groups of three, 0.1 s apart.
	/// </summary>
	public IEnumerator Draw_Line_To_Skins(float time)
	{
		yield return new WaitForSeconds (time);

		iTween.MoveTo (skin_point.gameObject, iTween.Hash ("position", skin_point_fix.position, "islocal", false, "time", 0.4f, "easetype", iTween.EaseType.easeOutBounce));
		yield return new WaitForSeconds (0.4f);

		// Time 0 and speed 1 undo a previous reverse playback set by Reset_Line_To_Skins.
		for (int i = 0; i < skins_anim.Length; i++)
		{
			skins_anim [i] ["skins_item_rotate"].time = 0;
			skins_anim [i] ["skins_item_rotate"].speed = 1;
		}
		skins_anim [0].Play ("skins_item_rotate");
		skins_anim [1].Play ("skins_item_rotate");
		skins_anim [2].Play ("skins_item_rotate");
		
		yield return new WaitForSeconds (0.1f);
		skins_anim [3].Play ("skins_item_rotate");
		skins_anim [4].Play ("skins_item_rotate");
		skins_anim [5].Play ("skins_item_rotate");

		yield return new WaitForSeconds (0.1f);

		yield return new WaitForSeconds (0.1f);
	}

	/// <summary>
	/// Snapping the point back collapses the skin line on the next FixedUpdate. The clips are
	/// played backward, with speed -1 from their end.
	/// </summary>
	public void Reset_Line_To_Skins()
	{
		skin_point.position = skin_init;
		for (int i = 0; i < skins_anim.Length; i++)
		{
				skins_anim [i] ["skins_item_rotate"].time = skins_anim [i] ["skins_item_rotate"].length;
			skins_anim [i] ["skins_item_rotate"].speed = -1;
				skins_anim [i].Play ("skins_item_rotate");
		}
	}

	IEnumerator Make_Circle(VectorLine circle, float step_time, float radius, float t, Transform tr)
	{
		float theta = t;
		// Truncates to 41 points spaced 2π/40 apart, so the first and last land on the same angle
		// and the circle closes.
		float sizeValue = 41.8879f; 
		int size = (int) sizeValue;

		circle.points3.Clear();
		// Points are placed relative to tr, so radius 0.65 is in tr's units.
		circle.drawTransform = tr;
		for (int i = 0; i < size; i++) 
		{
			// Theta advances before the first point, so the circle starts one step past t.
			theta += 2.0f * Mathf.PI / 40;
			float x = radius * Mathf.Cos (theta);
			float y = radius * Mathf.Sin (theta);
			circle.points3.Add (new Vector3 (x, y, 0));
			circle.Draw();
			// 0.00001 s is shorter than a frame, so each wait resumes on a later frame and the
			// circle grows by about one point per frame.
			yield return new WaitForSeconds(step_time);
		}
	}
}
