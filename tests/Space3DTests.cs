/*
 * Checks the 3D object viewer form and two of the vector geometry types. Viewer tests reach the
 * form's tree, editor, property grid and animation timer through Priv: selecting a node shows its
 * shape and edits its object, and selecting the root hides the shape again. Animation tests either
 * call the timer's Tick handler until it stops or use the limits demo, which finishes at once,
 * then check where the sphere ends. Vector tests cover spherical round trips and which triangle
 * side lies opposite which point.
 */
using System;
using System.Windows.Forms;
using Mathematics;
using Space3D;
using Xunit;

namespace Tests
{
	public class ObjectViewerTests
	{
		[Fact]
		public void ViewerOpensWithTreeAndShowsTheSelectedShape()
		{
			using (FrmObjectViewer3D form = new FrmObjectViewer3D())
			{
				form.Show();
				Assert.Equal("Object Viewer 3D", form.Text);
				TreeView tree = Priv.Get<TreeView>(form, "treeView");
				TreeNode root = tree.Nodes[0];
				Assert.Equal("3D Editor", root.Text);
				// Eleven objects hang under the root, and each has a "Shape" child first.
				Assert.Equal(11, root.Nodes.Count);
				TreeNode sphereNode = null;
				foreach (TreeNode node in root.Nodes)
				{
					Assert.Equal("Shape", node.Nodes[0].Text);
					if (node.Tag is Sphere3D) sphereNode = node;
					if (node.Tag is Ellipsoid3D ellipsoid) Assert.Equal(24 * 22, ellipsoid.CountSurfaceAreas); // closed from pole to pole
				}
				ObjectViewer3D editor = Priv.Get<ObjectViewer3D>(form, "editor");
				// The shape is found through the editor's index of the node's object.
				IShape3D shape = editor.GetShape(editor.IndexOf(sphereNode.Tag));
				Assert.False(shape.Visible);

				tree.SelectedNode = sphereNode;
				Assert.True(shape.Visible);
				PropertyGrid grid = Priv.Get<PropertyGrid>(form, "propertyGrid");
				Assert.Same(sphereNode.Tag, grid.SelectedObject);
				// a tiny radius still gives a mesh
				((Sphere3D)sphereNode.Tag).Radius = 0.005;
				Assert.Equal(4, ((Sphere3D)sphereNode.Tag).CountPoints);

				// leaving the node hides its shape again
				tree.SelectedNode = root;
				Assert.False(shape.Visible);
				// With the root selected, the grid edits the editor itself.
				Assert.Same(editor, grid.SelectedObject);
			}
		}

		[Fact]
		public void Animation1RunsOnTheTimerUntilTheLastStep()
		{
			using (FrmObjectViewer3D form = new FrmObjectViewer3D())
			{
				// not shown: the frames run without painting
				Priv.Get<ToolStripMenuItem>(form, "menuItemDemosAnimation1").PerformClick();
				Timer timer = Priv.Get<Timer>(form, "timerAnimation");
				Assert.True(timer.Enabled);
				int ticks = 0;
				// The Tick handler is called directly until the timer disables itself; the cap
				// ends the loop if it never does, and the assertion after it then fails.
				while (timer.Enabled && ticks++ < 100000)
					Priv.Call(form, "timerAnimation_Tick", timer, EventArgs.Empty);
				Assert.False(timer.Enabled);
				AssertSphereEndsAtFirstEndPosition(form);
			}
		}

		[Fact]
		public void Animation1LimitsRunsTheWholeSequenceAtOnce()
		{
			using (FrmObjectViewer3D form = new FrmObjectViewer3D())
			{
				Priv.Get<ToolStripMenuItem>(form, "menuItemDemosAnimation1Limits").PerformClick();
				Assert.False(Priv.Get<Timer>(form, "timerAnimation").Enabled);
				AssertSphereEndsAtFirstEndPosition(form);

				// a replay keeps the tree at its size
				ObjectViewer3D editor = Priv.Get<ObjectViewer3D>(form, "editor");
				PythagorasTree3D tree = (PythagorasTree3D)editor.GetObject(7);
				// Size is the distance between the tree's first two points, which a replay of
				// SetupAnimation1 keeps to six decimals.
				double size = Vector3D.CalcDistance(tree.GetPoint(0), tree.GetPoint(1));
				Priv.Call(form, "SetupAnimation1");
				Assert.Equal(size, Vector3D.CalcDistance(tree.GetPoint(0), tree.GetPoint(1)), 6);
			}
		}

		private static void AssertSphereEndsAtFirstEndPosition(FrmObjectViewer3D form)
		{
			ObjectViewer3D editor = Priv.Get<ObjectViewer3D>(form, "editor");
			for (int i = 0; i < editor.CountObjects; i++)
			{
				if (editor.GetObject(i) is Sphere3D sphere)
				{
					// the sphere moves out to (30, 0, 0) and the final group rotations turn it
					// about axes through its own centre, so it stays on the circle of radius 30
					Assert.True(editor.GetShape(i).Visible);
					// Compared after rounding to one decimal.
					Assert.Equal(30.0, Math.Sqrt(sphere.Center.X * sphere.Center.X + sphere.Center.Y * sphere.Center.Y), 1);
				}
			}
		}
	}

	public class Vector3DTests
	{
		[Fact]
		public void SphericalCoordinatesRoundTrip()
		{
			Vector3D v = new Vector3D(0.0, 1.0, 0.0);
			Spherics3D s = v.GetSpherics();
			Assert.Equal(1.0, s.R, 12);
			// Example: (0, 1, 0) has theta π/2 from the z axis and phi π/2 from the x axis.
			Assert.Equal(Math.PI / 2, s.Theta, 12);
			Assert.Equal(Math.PI / 2, s.Phi, 12);

			Vector3D w = new Vector3D(new Spherics3D(2.0, Math.PI / 2, 0.0));
			Assert.Equal(2.0, w.X, 12);
			Assert.Equal(0.0, w.Z, 12);

			Vector3D u = new Vector3D(-1.5, 2.5, -0.5);
			Vector3D back = new Vector3D(u.GetSpherics());
			Assert.Equal(u.X, back.X, 12);
			Assert.Equal(u.Y, back.Y, 12);
			Assert.Equal(u.Z, back.Z, 12);

			// A negative radius is rejected.
			Assert.Throws<ArgumentOutOfRangeException>(() => new Vector3D(new Spherics3D(-1.0, 0.0, 0.0)));
		}

		[Fact]
		public void TriangleSideLengthsAreOppositeTheirPoints()
		{
			Triangle3D<Point3D> t = new Triangle3D<Point3D>(new Point3D(1, 0.0, 0.0, 0.0), new Point3D(2, 3.0, 0.0, 0.0), new Point3D(3, 0.0, 4.0, 0.0));
			// Points (0,0,0), (3,0,0), (0,4,0): side a joins the second and third points (5), b
			// the first and third (4), c the first and second (3).
			Assert.Equal(5.0, t.CalcSideLength(TriangleSide.a), 12);
			Assert.Equal(4.0, t.CalcSideLength(TriangleSide.b), 12);
			Assert.Equal(3.0, t.CalcSideLength(TriangleSide.c), 12);
		}
	}
}
