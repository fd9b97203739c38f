/*
 * Holds hand-tuned placement data for truck upgrade items: three static tables (top, middle,
 * bottom) of UpgradePos records give a local position, Euler rotation and scale for each truck
 * name and item number. It also has a Debug helper that writes a message to an on-screen text
 * element. Nothing in this class reads the tables. A row is identified only by its truck and item
 * pair, because each truck name and each item number repeats across rows. Debug needs a scene
 * object named "UI" with a child named "debug" that carries a UnityEngine.UI.Text component.
 */
using UnityEngine;
public class Custom : MonoBehaviour
{
    /// <summary>
    /// Values take zero-based ordinals, from Berlin = 0 to Vienna = 8. Inserting or reordering
    /// entries changes the integer of every later city, which breaks any value already stored as an
    /// int, including Unity's own enum serialization.
    /// </summary>
    public enum Cities
    {
        Berlin,
        Bremen,
        Leipzig,
        Frankfurt,
        Prague,
        Munich,
        Milan,
        Venice,
        Vienna
    }

    /// <summary>
    /// A reference type, so each array element is one shared object. Changing a field on a row read
    /// from a table changes that row for every other reader.
    /// </summary>
    public class UpgradePos
    {
        /// <summary>
        /// The tables use the exact spellings "Volvo", "Renault", "Daf", "Iveco", "Ford",
        /// "Mercedes" and "Scania". C# string equality is case-sensitive, so "DAF" would match no
        /// row.
        /// </summary>
        public string truck;
		/// <summary>
		/// Item numbers start at 1. Every truck has items 1–2 in the top table and 1–3 in the
		/// bottom table. In the middle table only Volvo and Renault have an item 3.
		/// </summary>
		public int item; 
        /// <summary>
        /// Vector3 is a struct, so assigning this field to a transform copies the value and leaves
        /// the table untouched.
        /// </summary>
        public Vector3 pos;
		/// <summary>
		/// Euler angles in degrees. -180 and 180 on one axis describe the same turn, so both
		/// spellings appear in the tables.
		/// </summary>
		public Vector3 rot; 
        public Vector3 scale;
   }

	/// <summary>
	/// Inside this class the simple name Debug resolves to this method, so Unity's logger has to be
	/// written as UnityEngine.Debug here.
	/// </summary>
	public static void Debug (string s) {
          // GameObject.Find only sees active objects, while transform.Find also returns inactive
          // children. That is why the "debug" child can start hidden and is switched on first. The
          // text is replaced rather than appended. If "UI" is missing or inactive, the call throws
          // a NullReferenceException.
          UnityEngine.GameObject.Find("UI").transform.Find("debug").gameObject.SetActive(true); UnityEngine.GameObject.Find("UI").transform.Find("debug").GetComponent<UnityEngine.UI.Text>().text = s;
	}

    /// <summary>
    /// Fourteen rows, two per truck. The rows fall into two frames: Volvo, Mercedes and Scania use
    /// x-rotation 0 with positive heights, while Renault, Daf, Iveco and Ford use x-rotation 90
    /// with negative heights. Because of this, values from one truck cannot be copied to another.
    /// </summary>
    public static UpgradePos[] TopItemsPos =
        {
			new UpgradePos()
			{
				// Item 2 differs from item 1 by a 180° turn about one axis plus a small offset.
				// For Volvo that offset is a height of 2.593 vs 2.660 and a depth of 2.47 vs 2.53.
				truck = "Volvo",  item = 1, pos = new Vector3(-0.013f, 2.593f, 2.47f), rot = new Vector3(0f, 0f, 0f), scale = new Vector3(0.3938006f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Volvo", item = 2, pos = new Vector3(-0.013f, 2.660f, 2.53f), rot = new Vector3(0f, 0f,180f), scale = new Vector3(0.3938006f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{ truck = "Renault", item = 1, pos = new Vector3(-0.004f, -0.797f, 0.779f), rot = new Vector3(90f, 0f, 0f), scale = new Vector3(0.4251617f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Renault", item = 2, pos = new Vector3(-0.004f, -0.844f, 0.821f), rot = new Vector3(90f, 180f, 0f), scale = new Vector3(0.4251617f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Daf", item = 1, pos = new Vector3(-0.004f, -0.606f, 1.277f), rot = new Vector3(90f, 0f, 0f), scale = new Vector3(0.3940265f, 0.4107178f, 0.4107178f)
			},
			new UpgradePos()
			{
				truck = "Daf", item = 2, pos = new Vector3(-0.004f, -0.661f, 1.304f), rot = new Vector3(90f, 180f, 0f), scale = new Vector3(0.3940265f, 0.4107178f, 0.4107178f)

			},
			new UpgradePos()
			{
				truck = "Iveco", item = 1, pos = new Vector3(-0.004f, -0.661f, 0.671f), rot = new Vector3(90f, 0f, 0f), scale = new Vector3(0.4100417f, 0.4274114f, 0.4274114f)

			},
			new UpgradePos()
			{
				truck = "Iveco", item = 2, pos = new Vector3(-0.004f, -0.635f, 0.788f), rot = new Vector3(90f, 0f, 180f), scale = new Vector3(0.4271807f, 0.4452764f, 0.4452764f)
			},
			new UpgradePos()
			{
				truck = "Ford", item = 1, pos = new Vector3(-0.004f, -0.608f, 0.924f), rot = new Vector3(90f, 0f, 0f), scale = new Vector3(0.3843321f, 0.4006127f, 0.4006127f)
			},
			new UpgradePos()
			{
				truck = "Ford", item = 2, pos = new Vector3(-0.004f, -0.593f, 0.969f), rot = new Vector3(90f, 0f, 180f), scale = new Vector3(0.3887345f, 0.4052016f, 0.4052016f)

			},
			new UpgradePos()
			{
				truck = "Mercedes", item = 1, pos = new Vector3(0f, 1.149f, 0.514f), rot = new Vector3(0f, 0f, 0f), scale = new Vector3(0.3938006f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Mercedes", item = 2, pos = new Vector3(0f, 1.247f, 0.563f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.3780486f, 0.4344117f, 0.4344117f)
			},
			new UpgradePos()
			{
				truck = "Scania", item = 1, pos = new Vector3(0f, 0.956f, 0.715f), rot = new Vector3(0f, 0f, 0f), scale = new Vector3(0.4036791f, 0.4525122f, 0.4525122f)

			},
			new UpgradePos()
			{
				truck = "Scania", item = 2, pos = new Vector3(0f, 0.992f, 0.732f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4200032f, 0.4785291f, 0.4785291f)
			},

        };

       /// <summary>
       /// Sixteen rows. Items 1 and 2 sit on the centre line (x = 0) and are tilted close to -90°
       /// about x. Item 3, present only for Volvo and Renault, sits off-centre at x 0.64168, z
       /// 1.3107 and is turned -180° about y. The two Mercedes rows are identical in every value.
       /// </summary>
       public static UpgradePos[] MiddleItemsPos =
        {
			new UpgradePos()
			{
				// Most rows here use rotations like (-85.755, 0, 180). Mercedes and Scania instead
				// use (-93.384, 180, 0) and similar, which is a different Euler combination for a
				// nearly matching tilt, so these angles should be edited only per truck.
				truck = "Volvo",  item = 1, pos = new Vector3(0.000f, 0.356f, 3.128f), rot = new Vector3(-85.755f, 0f, 180f), scale = new Vector3(0.4525122f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Volvo", item = 2, pos = new Vector3(0.000f, 0.531f, 3.110f), rot = new Vector3(-87.006f, 0f, 180f), scale = new Vector3(0.4147320f, 0.4147320f, 0.4147320f)
			},
			new UpgradePos()
			{
				truck = "Volvo", item = 3, pos = new Vector3(0.64168f, 0.461f, 1.3107f), rot = new Vector3(0f, -180f, 0f), scale = new Vector3(0.3587642f, 0.4172243f, 0.4172243f)
			},
			new UpgradePos()
			{ 
				truck = "Renault", item = 1, pos = new Vector3(0.000f, 0.681f, 2.940f), rot = new Vector3(-85.85101f, 0f, 180f), scale = new Vector3(0.4525122f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Renault", item = 2, pos = new Vector3(0.000f, 0.877f, 2.940f), rot = new Vector3(-87.553f, 0f, 180f), scale = new Vector3(0.4525122f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Renault", item = 3, pos = new Vector3(0.64168f, 0.343f, 1.3107f), rot = new Vector3(0f, -180f, 0f), scale = new Vector3(0.3587642f, 0.4172243f, 0.4172243f)
			},
			new UpgradePos()
			{
				truck = "Daf", item = 1, pos = new Vector3(0.000f, 0.680f, 3.128f), rot = new Vector3(-85.755f, 0f, 180f), scale = new Vector3(0.4525122f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Daf", item = 2, pos = new Vector3(0.000f, 0.697f, 3.110f), rot = new Vector3(-87.006f, 0f, 180f), scale = new Vector3(0.4147320f, 0.4147320f, 0.4147320f)

			},
			new UpgradePos()
			{
				truck = "Iveco", item = 1, pos = new Vector3(0f, 0.680f, 3.385f), rot = new Vector3(-86.86f, 0f, 180f), scale = new Vector3(0.4525122f, 0.4525122f, 0.4525122f)

			},
			new UpgradePos()
			{
				truck = "Iveco", item = 2, pos = new Vector3(0f, 0.697f, 3.358f), rot = new Vector3(-87.006f, 0f, 180f), scale = new Vector3(0.4147320f, 0.4147320f, 0.4147320f)
			},
			new UpgradePos()
			{
				truck = "Ford", item = 1, pos = new Vector3(0f, 0.548f, 3.365f), rot = new Vector3(-86.86f, 0f, 180f), scale = new Vector3(0.4525122f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Ford", item = 2, pos = new Vector3(0f, 0.593f, 3.353f), rot = new Vector3(-87.006f, 0f, 180f), scale = new Vector3(0.4147320f, 0.4147320f, 0.4147320f)

			},
			new UpgradePos()
			{
				truck = "Mercedes", item = 1, pos = new Vector3(0f, 0.735f, 3.089f), rot = new Vector3(-93.384f, 180f, 0f), scale = new Vector3(0.3843321f, 0.4006127f, 0.4006127f)
			},
			new UpgradePos()
			{
				truck = "Mercedes", item = 2, pos = new Vector3(0f, 0.735f, 3.089f), rot = new Vector3(-93.384f, 180f, 0f), scale = new Vector3(0.3843321f, 0.4006127f, 0.4006127f)
			},
			new UpgradePos()
			{
				truck = "Scania", item = 1, pos = new Vector3(0f, 0.735f, 3.148f), rot = new Vector3(-88.207f, -180f, 0f), scale = new Vector3(0.3843321f, 0.4006127f, 0.4006127f)

			},
			new UpgradePos()
			{
				truck = "Scania", item = 2, pos = new Vector3(0f, 0.735f, 3.127f), rot = new Vector3(-90.68f, -180f, 0f), scale = new Vector3(0.3843321f, 0.4006127f, 0.4006127f)
			},

        };

     /// <summary>
     /// Twenty-one rows, three per truck. Item 1 is tilted close to -90° about x. Items 2 and 3
     /// mostly use (0, 0, 180) and have a stretched z scale, for example 0.7637316 against about
     /// 0.43 on x. The Mercedes item 3 (x 3.048) and Scania item 2 (x -1.599) break that pattern.
     /// </summary>
     public static UpgradePos[] BottomItemsPos =
        {
			new UpgradePos()
			{
				// Volvo items 2 and 3 share the same rotation and scale and differ only in depth,
				// 2.475 vs 2.512. A lookup by truck name alone would return this item 1 row first,
				// since rows are in truck-then-item order.
				truck = "Volvo",  item = 1, pos = new Vector3(-0.012f, -0.322f, 2.727f), rot = new Vector3(-85.755f, 0f, 180f), scale = new Vector3(0.4197269f, 0.4525122f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Volvo", item = 2, pos = new Vector3(-0.013f, -0.343f, 2.475f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4342152f, 0.414732f, 0.7637316f)
			},
			new UpgradePos()
			{
				truck = "Volvo", item = 3, pos = new Vector3(-0.013f, -0.343f, 2.512f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4342152f, 0.414732f, 0.7637316f)
			},
			new UpgradePos()
			{ 
				truck = "Renault", item = 1, pos = new Vector3(-0.040f, -0.283f, 2.636f), rot = new Vector3(-85.755f, 0f, 180f), scale = new Vector3(0.4614700f, 0.2415230f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Renault", item = 2, pos = new Vector3(-0.025f, -0.257f, 2.526f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4602681f, 0.4396159f, 0.4637209f)
			},
			new UpgradePos()
			{
				truck = "Renault", item = 3, pos = new Vector3(-0.025f, -0.211f, 2.563f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4602681f, 0.4396159f, 0.4637209f)
			},
			new UpgradePos()
			{
				truck = "Daf", item = 1, pos = new Vector3(-0.003f, -0.219f, 2.729f), rot = new Vector3(-88.832f, 0f, 180f), scale = new Vector3(0.4366862f, 0.3703886f, 0.4525122f)
			},
			new UpgradePos()
			{
				truck = "Daf", item = 2, pos = new Vector3(-0.013f, -0.224f, 2.475f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4342152f, 0.414732f, 0.7637316f)

			},
			new UpgradePos()
			{
				truck = "Daf", item = 3, pos = new Vector3(-0.013f, -0.245f, 2.512f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4342152f, 0.414732f, 0.7637316f)

			},new UpgradePos()
			{
				truck = "Iveco", item = 1, pos = new Vector3(-0.003f, -0.276f, 2.949f), rot = new Vector3(-88.832f, 0f, 180f), scale = new Vector3(0.4500372f, 0.3703886f, 0.4525122f)

			},
			new UpgradePos()
			{
				truck = "Iveco", item = 2, pos = new Vector3(-0.013f, -0.272f, 2.711f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4664843f, 0.414732f, 0.7637316f)
			},
			new UpgradePos()
			{
				truck = "Iveco", item = 3, pos = new Vector3(-0.013f, -0.251f, 2.773f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4625790f, 0.4147320f, 0.7637316f)
			},
			new UpgradePos()
			{
				truck = "Ford", item = 1, pos = new Vector3(-0.003f, -0.317f, 2.883f), rot = new Vector3(-88.832f, 0f, 180f), scale = new Vector3(0.4682405f, 0.4356198f, 0.4800702f)
			},
			new UpgradePos()
			{
				truck = "Ford", item = 2, pos = new Vector3(-0.013f, -0.325f, 2.695f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4793704f, 0.4230267f, 0.7790062f)

			},
			new UpgradePos()
			{
				truck = "Ford", item = 3, pos = new Vector3(-0.013f, -0.294f, 2.810f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4690492f, 0.4579231f, 0.6577144f)
			},
			new UpgradePos()
			{
				truck = "Mercedes", item = 1, pos = new Vector3(0f, -0.188f, 2.679f), rot = new Vector3(-88.832f, 0f, 180f), scale = new Vector3(0.423035f, 0.3481652f, 0.4253614f)
			},
			new UpgradePos()
			{
				truck = "Mercedes", item = 2, pos = new Vector3(0f, -0.218f, 2.564f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.423035f, 0.3481652f, 0.5323175f)
			},
			new UpgradePos()
			{
				truck = "Mercedes", item = 3, pos = new Vector3(0f, -0.219f, 2.546f), rot = new Vector3(3.048f, 0f, 180f), scale = new Vector3(0.423035f, 0.3481652f, 0.6155945f)
			},
			new UpgradePos()
			{
				truck = "Scania", item = 1, pos = new Vector3(0f, -0.241f, 2.834f), rot = new Vector3(-90.715f, 0f, 180f), scale = new Vector3(0.4314957f, 0.3551285f, 0.4338686f)

			},
			new UpgradePos()
			{
				truck = "Scania", item = 2, pos = new Vector3(0f, -0.276f, 2.686f), rot = new Vector3(-1.599f, 0f, 180f), scale = new Vector3(0.4409923f, 0.3481652f, 0.5686393f)
			},
			new UpgradePos()
			{
				truck = "Scania", item = 3, pos = new Vector3(0f, -0.254f, 2.676f), rot = new Vector3(0f, 0f, 180f), scale = new Vector3(0.4360654f, 0.3481652f, 0.6155945f)
			},

        };

}
