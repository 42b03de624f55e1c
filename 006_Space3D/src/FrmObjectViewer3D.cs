/*
 * Shows a set of 3D objects in an ObjectViewer3D control, with a tree view that lists each object
 * and its shape and a property grid for editing the selected node. At startup the objects are
 * added to the editor and hidden. The tree is then built from the editor's objects and shapes,
 * paired by their shared index. Selecting a node shows that entry's shape, and the previous
 * selection is hidden just before the selection changes. A demo menu fills the animations list
 * with Animation3D steps and plays them either on a timer or in one blocking loop; both paths go
 * through NextAnimationFrame, which tracks progress in animationIndex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#region Using Directives

using Base;
using Mathematics;

#endregion

namespace Space3D {
	/// <summary>
	/// Represents a form that is showing a collection of geometric objects (0-dimensional up to 3-dimensional).
	/// </summary>
	public class FrmObjectViewer3D : Form {

		#region Construction

		/// <summary>
		/// Initializes new instance of <b>FrmObjectViewer3D</b> class.
		/// </summary>
		public FrmObjectViewer3D() {
			// The designer setup must run first because both setup calls use editor, treeView and
			// imageListTreeView. SetupObjectModel must also come before SetupTreeView, which reads
			// back the objects it added.
			InitializeComponent();

			SetupObjectModel();
			SetupTreeView();
			editor.ShowCoordinateSystem = true;
		} //FrmObjectViewer3D

		#endregion

		#region Event-handling

		/// <summary>
		/// Editing a value in the grid changes the tagged object or shape, so the viewer is
		/// repainted to show the edit at once.
		/// </summary>
		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
			editor.Refresh();
		} //propertyGrid_PropertyValueChanged

		/// <summary>
		/// Runs after BeforeSelect has hidden the old selection's shape. Since every shape starts
		/// hidden, selecting nodes shows one entry at a time. A node without a tag clears the grid.
		/// </summary>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e) {
			if(e.Node.Tag != null) {
				SetObjectVisible(e.Node.Tag, true);
				propertyGrid.SelectedObject = e.Node.Tag;
			} else propertyGrid.SelectedObject = null;

			// Repaint the scene for the visibility change and redraw the grid for its new target.
			editor.Refresh();
			propertyGrid.Refresh();
		} //treeView_AfterSelect

		/// <summary>
		/// Hides the shape of the node that is losing the selection, so the next AfterSelect can
		/// show its own entry alone.
		/// </summary>
		private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e) {
			TreeNode node = treeView.SelectedNode;
			if(node != null) {
				SetObjectVisible(node.Tag, false);
			} //if
		} //treeView_BeforeSelect

		#endregion

		#region Object model and scene management

		/// <summary>
		/// The order of the Add calls fixes each object's index, which SetupTreeView uses to pair
		/// every object with the shape at the same index.
		/// </summary>
		private void SetupObjectModel() {
			// create a geometric model
			editor.Add(CreateCone());
			editor.Add(CreateCube());
			editor.Add(CreateCuboidGrid());
			editor.Add(CreateCylinder());
			editor.Add(CreateDiamondLattice());
			editor.Add(CreateElementaryCell());
			editor.Add(CreateEllipsoid());
			editor.Add(CreatePythagorasTree());
			editor.Add(CreateSphere());
			editor.Add(CreateTorus());
			editor.Add(CreateTetrahedron());

			// Everything starts hidden; an object appears when it is selected in the tree or when
			// an animation step that moves it begins.
			for(int index = 0; index < editor.CountObjects; index++)
				SetObjectVisible(index, false);
		} //SetupObjectModel

		/// <summary>
		/// Builds a three-level tree: a root tagged with the editor, one node per object tagged
		/// with the model (image 0), and under each a "Shape" node tagged with the shape at the
		/// same index (image 1). These tags are what AfterSelect hands to the property grid.
		/// </summary>
		private void SetupTreeView() {
			treeView.ImageList = imageListTreeView;

			// add the model's structure into the tree-view
			TreeNode root = new TreeNode("3D Editor");
			root.Tag = editor;
			treeView.Nodes.Add(root);

			for(int i = 0; i < editor.CountObjects; i++) {
				IObject3D model = editor.GetObject(i);

				// create the tree node for the model
				TreeNode parent = new TreeNode(model.ToString());
				parent.Tag = model;
				parent.ImageIndex = 0;
				parent.SelectedImageIndex = 0;
				root.Nodes.Add(parent);

				// get the shape for the model
				IShape3D visual = editor.GetShape(i);

				// create the tree node for the shape
				TreeNode child = new TreeNode("Shape");
				child.Tag = visual;
				child.ImageIndex = 1;
				child.SelectedImageIndex = 1;
				parent.Nodes.Add(child);
			} //for i		

			root.Expand();
		} //SetupTreeView

		/// <summary>
		/// Resolves a tag to an editor index through IndexOf and delegates to the index overload.
		/// That overload skips any index below zero, so a tag for which IndexOf returns a negative
		/// value changes nothing.
		/// </summary>
		private void SetObjectVisible(object modelElement, bool visible) {
			int index = editor.IndexOf(modelElement);
			SetObjectVisible(index, visible);
		} //SetObjectVisible

		private void SetObjectVisible(int index, bool visible) {
			if(index > -1) {
				IShape3D visual = editor.GetShape(index);
				visual.Visible = visible;
			} // if
		} //SetObjectVisible

		private static Cone3D CreateCone() {
			return new Cone3D();
		} //CreateCone

		private static Cube3D CreateCube() {
			return new Cube3D(10.0);
		} //CreateCube

		private static CuboidGrid3D CreateCuboidGrid() {
			return new CuboidGrid3D();
		} //CreateCuboidGrid

		private static Cylinder3D CreateCylinder() {
			return new Cylinder3D();
		} //CreateCylinder

		private static DiamondLattice3D CreateDiamondLattice() {
			return new DiamondLattice3D();
		} //CreateDiamondLattice

		private static ElementaryCell3D CreateElementaryCell() {
			return DiamondLattice3D.CreateElementaryCell();
		} //CreateElementaryCell

		private static Ellipsoid3D CreateEllipsoid() {
			return new Ellipsoid3D();
		} //CreateEllipsoid

		private static PythagorasTree3D CreatePythagorasTree() {
			return new PythagorasTree3D();
		} //CreatePythagorasTree

		private static Sphere3D CreateSphere() {
			return new Sphere3D(5.0, 12, false, false);
		} //CreateSphere

		private static Torus3D CreateTorus() {
			return new Torus3D();
		} //CreateTorus

		private static Tetrahedron3D CreateTetrahedron() {
			return new Tetrahedron3D();
		} //CreateTetrahedron

		private static OverlappingSpheres3D CreateOverlappingSpheres() {
			return new OverlappingSpheres3D();
		} //CreateOverlappingSpheres

		#endregion

		#region Animation

		/// <summary>
		/// Position in animations of the step now playing; both demo handlers reset it to 0 when
		/// they rebuild the list.
		/// </summary>
		private int animationIndex = 0;
		/// <summary>
		/// Guards the Stretch(2.0) of the Pythagoras tree so that running the demo again does not
		/// stretch it a second time.
		/// </summary>
		private bool isTreeStretched = false;
		/// <summary>
		/// Queue of steps played in list order; each step keeps playing until its NextFrame returns
		/// false.
		/// </summary>
		private List<Animation3D> animations = new List<Animation3D>();

		/// <summary>
		/// Advances the current step by one frame and reports whether there is more to play. When a
		/// step reports no more frames, the index moves on and the next step's first frame runs in
		/// the same call, so no tick is idle between steps. Before a step's first frame, its
		/// objects are made visible. Example with two steps: step 0 ends, so the index becomes 1
		/// and step 1 starts; when step 1 ends, the index becomes 2, which equals Count, and the
		/// method returns false.
		/// </summary>
		private bool NextAnimationFrame() {
			bool result = true;

			if(animationIndex < animations.Count) {
				if(!animations[animationIndex].HasStarted)
					EnsureObjectsVisible(animations[animationIndex]);

				if(!animations[animationIndex].NextFrame()) {
					animationIndex++;
					if(animationIndex < animations.Count) {
						if(!animations[animationIndex].HasStarted)
							EnsureObjectsVisible(animations[animationIndex]);

						animations[animationIndex].NextFrame();
					} else
						result = false;
				} // if
			} // if

			return result;
		} //NextAnimationFrame

		/// <summary>
		/// Stops the timer as soon as NextAnimationFrame reports nothing left, leaving the last
		/// drawn frame on screen.
		/// </summary>
		private void timerAnimation_Tick(object sender, EventArgs e) {
			bool hasAnimation = NextAnimationFrame();
			if(hasAnimation) {
				editor.Refresh();
			} else {
				timerAnimation.Enabled = false;
			} // if
		} //timerAnimation_Tick

		/// <summary>
		/// Resets the queue and hides every object before rebuilding, so objects reappear only as
		/// their steps start. A 10 ms interval then drives playback through timerAnimation_Tick.
		/// </summary>
		private void menuItemDemosAnimation1_Click(object sender, EventArgs e) {
			editor.ShowCoordinateSystem = false;
			animationIndex = 0;
			animations.Clear();

			for(int index = 0; index < editor.CountObjects; index++)
				SetObjectVisible(index, false);

			SetupAnimation1();

			timerAnimation.Interval = 10;
			timerAnimation.Enabled = true;
		} //menuItemDemosAnimation1_Click

		/// <summary>
		/// Plays the same sequence without the timer. The loop calls NextAnimationFrame and Refresh
		/// back to back on the UI thread until it returns false, so the click handler returns only
		/// after the whole sequence has played.
		/// </summary>
		private void menuItemDemosAnimation1Limits_Click(object sender, EventArgs e) {
			editor.ShowCoordinateSystem = false;
			animationIndex = 0;
			animations.Clear();

			for(int index = 0; index < editor.CountObjects; index++)
				SetObjectVisible(index, false);

			SetupAnimation1();

			bool hasAnimation = true;
			while(hasAnimation) {
				hasAnimation = NextAnimationFrame();
				if(hasAnimation) {
					editor.Refresh();
				}
			} //while
		} //menuItemDemosAnimation1Limits_Click

		/// <summary>
		/// Looks up each animator's item through the editor's FindShape and shows its shape if
		/// hidden, so the object appears as its step begins.
		/// </summary>
		private void EnsureObjectsVisible(Animation3D animation) {
			for(int i = 0; i < animation.CountAnimators; i++) {
				IShape3D shape = editor.FindShape(animation.GetAnimator(i).Item);
				if(!shape.Visible)
					shape.Visible = true;
			} //for i
		} //EnsureObjectsVisible

		/// <summary>
		/// Places up to ten objects on a circle of radius 30 around the origin, raised by z =
		/// 10·sin(angle). For example, index 3 gives 90°, so x ≈ 0, y = 30 and z = 10; index 6
		/// gives 180°, so x = -30, y ≈ 0 and z ≈ 0. An index past the table leaves the vector as
		/// the parameterless constructor made it.
		/// </summary>
		private Vector3D GetObjectEndPosition(int objectIndex) {
			Vector3D result = new Vector3D();

			double[] angles = new double[] { 0.0, 30.0, 60.0, 90.0, 120.0, 150.0, 180.0, 210.0, 270.0, 330.0 };
			if(objectIndex < angles.Length) {
				double radius = 30.0;
				double angle = MathExt.ToRadians(angles[objectIndex]);
				double x = radius * Math.Cos(angle);
				double y = radius * Math.Sin(angle);
				double z = Math.Sin(angle) * 10.0;

				result.Set(x, y, z);
			} //if
			return result;
		} //GetObjectEndPosition

		/// <summary>
		/// Returns the first editor object that is a T, subclasses included, scanning in Add order.
		/// It returns null when none matches.
		/// </summary>
		private T FindObject<T>() where T : Object3D {
			T result = default(T);

			for(int i = 0; i < editor.CountObjects; i++) {
				IObject3D model = editor.GetObject(i);
				if(model is T) {
					result = model as T;
					break;
				} //if
			} //for i
			return result;
		} //FindObject

		/// <summary>
		/// For each of ten objects, builds three single-animator steps in turn: slide from (0, 0,
		/// 15) to the origin, rotate about a fixed axis, then slide out to the next slot from
		/// GetObjectEndPosition. endIndex runs from 0 to 9, so each entry of the angle table is
		/// used once.
		/// </summary>
		private void SetupAnimation1() {
			Vector3D moveToCenter = new Vector3D(0.0, 0.0, 15.0);

			int endIndex = 0;
			List<Object3D> objects = new List<Object3D>();

			Sphere3D sphere = FindObject<Sphere3D>();
			IShape3D visual = editor.FindShape(sphere);
			// Only the sphere gets a dot radius of 1. The other objects below get Solid or
			// DotsAndLines rendering, and only when their shape is a SurfaceShape3D.
			if(visual is SurfaceShape3D) {
				(visual as SurfaceShape3D).Rendering = Rendering3D.DotsAndLines;
				(visual as SurfaceShape3D).DotRadius = 1;
			}
			objects.Add(sphere);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(sphere, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(sphere, CartesianAxis3D.Z));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(sphere, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			Cone3D cone = FindObject<Cone3D>();
			visual = editor.FindShape(cone);
			if(visual is SurfaceShape3D)
				(visual as SurfaceShape3D).Rendering = Rendering3D.Solid;
			objects.Add(cone);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(cone, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(cone, CartesianAxis3D.X));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(cone, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			CuboidGrid3D grid = FindObject<CuboidGrid3D>();
			objects.Add(grid);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(grid, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(grid, CartesianAxis3D.Z));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(grid, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			Cylinder3D cylinder = FindObject<Cylinder3D>();
			visual = editor.FindShape(cylinder);
			if(visual is SurfaceShape3D)
				(visual as SurfaceShape3D).Rendering = Rendering3D.Solid;
			objects.Add(cylinder);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(cylinder, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(cylinder, CartesianAxis3D.X));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(cylinder, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			DiamondLattice3D lattice = FindObject<DiamondLattice3D>();
			objects.Add(lattice);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(lattice, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(lattice, CartesianAxis3D.Z));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(lattice, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			Tetrahedron3D tetrahedron = FindObject<Tetrahedron3D>();
			visual = editor.FindShape(tetrahedron);
			if(visual is SurfaceShape3D)
				(visual as SurfaceShape3D).Rendering = Rendering3D.DotsAndLines;
			objects.Add(tetrahedron);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(tetrahedron, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(tetrahedron, CartesianAxis3D.Y));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(tetrahedron, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			Cube3D cube = FindObject<Cube3D>();
			visual = editor.FindShape(cube);
			if(visual is SurfaceShape3D)
				(visual as SurfaceShape3D).Rendering = Rendering3D.Solid;
			objects.Add(cube);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(cube, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(cube, CartesianAxis3D.Z));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(cube, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			Ellipsoid3D ellipsoid = FindObject<Ellipsoid3D>();
			visual = editor.FindShape(ellipsoid);
			if(visual is SurfaceShape3D)
				(visual as SurfaceShape3D).Rendering = Rendering3D.Solid;
			objects.Add(ellipsoid);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(ellipsoid, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(ellipsoid, CartesianAxis3D.X));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(ellipsoid, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			ElementaryCell3D cell = FindObject<ElementaryCell3D>();
			objects.Add(cell);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(cell, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(cell, CartesianAxis3D.Z));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(cell, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			Torus3D torus = FindObject<Torus3D>();
			visual = editor.FindShape(torus);
			if(visual is SurfaceShape3D)
				(visual as SurfaceShape3D).Rendering = Rendering3D.Solid;
			objects.Add(torus);

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(torus, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(torus, CartesianAxis3D.X));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(torus, Vector3D.Null, GetObjectEndPosition(endIndex++)));

			// The tree gets no outward slide, so it stays at the origin after rotating. It is also
			// never added to objects, which keeps it out of the two closing group rotations.
			PythagorasTree3D tree = FindObject<PythagorasTree3D>();
			if(!isTreeStretched) {
				tree.Stretch(2.0);
				isTreeStretched = true;
			} //if

			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(tree, moveToCenter, Vector3D.Null));
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(tree, CartesianAxis3D.Z));

			// Each of the two closing steps holds one rotator per entry in objects: the first
			// rotates about Z, the second about an axis whose components each come from
			// randomizer.NextSign(). That axis is drawn anew for every object and on every demo
			// run.
			Randomizer randomizer = new Randomizer();
			Animation3D animation1 = new Animation3D();
			Animation3D animation2 = new Animation3D();
			for(int i = 0; i < objects.Count; i++) {
				animation1.Add(new RotationAnimator3D(objects[i], CartesianAxis3D.Z, 5));
				Vector3D axis = new Vector3D();
				axis.X = randomizer.NextSign();
				axis.Y = randomizer.NextSign();
				axis.Z = randomizer.NextSign();
				animation2.Add(new RotationAnimator3D(objects[i], axis, 5));
			} //for i
			// These two group steps are queued last, after every single-object step.
			animations.Add(animation1);
			animations.Add(animation2);
		} //SetupAnimation1

		private void SetupObjectAnimation(int objectIndex) {
			IObject3D model = editor.GetObject(objectIndex);
			IShape3D visual = editor.GetShape(objectIndex);

			if((visual is SurfaceShape3D) && !(model is Sphere3D)) {
				(visual as SurfaceShape3D).Rendering = Rendering3D.Solid;
			}

			CartesianAxis3D rotationAxis = CartesianAxis3D.Z;
			if(model is Cone3D) rotationAxis = CartesianAxis3D.X;
			if(model is Cylinder3D) rotationAxis = CartesianAxis3D.X;
			if(model is Ellipsoid3D) rotationAxis = CartesianAxis3D.X;
			if(model is Torus3D) rotationAxis = CartesianAxis3D.X;

			// 1) move model to middle
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(model, new Vector3D(0.0, 0.0, 15.0), new Vector3D(Vector3D.Null)));

			// 2) rotate model in the middle
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new RotationAnimator3D(model, rotationAxis));

			// 3) move model to its end position
			animations.Add(new Animation3D());
			animations[animations.Count - 1].Add(new TranslationAnimator3D(model, new Vector3D(Vector3D.Null), GetObjectEndPosition(objectIndex)));
		} //SetupObjectAnimation

		#endregion

		#region Cleaning up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// components owns the timer and the image list, since both were constructed with it,
			// so disposing it releases them together with the form.
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		} //Dispose

		#endregion

		private System.Windows.Forms.Panel panelObjects;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Splitter splitterV;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.Splitter splitterH;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ImageList imageListTreeView;
		private System.Windows.Forms.Timer timerAnimation;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem menuItemDemos;
		private System.Windows.Forms.ToolStripMenuItem menuItemDemosAnimation1;
		/// <summary>
		/// Viewer control that holds every object and its shape; this form reaches them by index or
		/// by lookup through it.
		/// </summary>
		private ObjectViewer3D editor;
		private System.Windows.Forms.ToolStripMenuItem menuItemDemosAnimation1Limits;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmObjectViewer3D));
			this.panelObjects = new System.Windows.Forms.Panel();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.splitterV = new System.Windows.Forms.Splitter();
			this.treeView = new System.Windows.Forms.TreeView();
			this.splitterH = new System.Windows.Forms.Splitter();
			this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
			this.timerAnimation = new System.Windows.Forms.Timer(this.components);
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.menuItemDemos = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemDemosAnimation1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemDemosAnimation1Limits = new System.Windows.Forms.ToolStripMenuItem();
			this.editor = new Space3D.ObjectViewer3D();
			this.panelObjects.SuspendLayout();
			this.mainMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelObjects
			// 
			this.panelObjects.Controls.Add(this.propertyGrid);
			this.panelObjects.Controls.Add(this.splitterV);
			this.panelObjects.Controls.Add(this.treeView);
			this.panelObjects.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelObjects.Location = new System.Drawing.Point(799, 0);
			this.panelObjects.Name = "panelObjects";
			this.panelObjects.Size = new System.Drawing.Size(250, 695);
			this.panelObjects.TabIndex = 1;
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.Location = new System.Drawing.Point(0, 338);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(250, 357);
			this.propertyGrid.TabIndex = 2;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// splitterV
			// 
			this.splitterV.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterV.Location = new System.Drawing.Point(0, 335);
			this.splitterV.Name = "splitterV";
			this.splitterV.Size = new System.Drawing.Size(250, 3);
			this.splitterV.TabIndex = 1;
			this.splitterV.TabStop = false;
			// 
			// treeView
			// 
			this.treeView.BackColor = System.Drawing.Color.Azure;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Top;
			this.treeView.FullRowSelect = true;
			this.treeView.HideSelection = false;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.Size = new System.Drawing.Size(250, 335);
			this.treeView.TabIndex = 0;
			this.treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeSelect);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// splitterH
			// 
			this.splitterH.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterH.Location = new System.Drawing.Point(796, 0);
			this.splitterH.Name = "splitterH";
			this.splitterH.Size = new System.Drawing.Size(3, 695);
			this.splitterH.TabIndex = 2;
			this.splitterH.TabStop = false;
			// 
			// imageListTreeView
			// 
			this.imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeView.ImageStream")));
			this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTreeView.Images.SetKeyName(0, "Structure.png");
			this.imageListTreeView.Images.SetKeyName(1, "Sphere.png");
			// 
			// timerAnimation
			// 
			this.timerAnimation.Interval = 1000;
			this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemDemos});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Size = new System.Drawing.Size(796, 24);
			this.mainMenu.TabIndex = 3;
			this.mainMenu.Text = "menuStrip1";
			// 
			// menuItemDemos
			// 
			this.menuItemDemos.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemDemosAnimation1,
            this.menuItemDemosAnimation1Limits});
			this.menuItemDemos.Name = "menuItemDemos";
			this.menuItemDemos.Size = new System.Drawing.Size(56, 20);
			this.menuItemDemos.Text = "Demos";
			// 
			// menuItemDemosAnimation1
			// 
			this.menuItemDemosAnimation1.Name = "menuItemDemosAnimation1";
			this.menuItemDemosAnimation1.Size = new System.Drawing.Size(179, 22);
			this.menuItemDemosAnimation1.Text = "Animation 1";
			this.menuItemDemosAnimation1.Click += new System.EventHandler(this.menuItemDemosAnimation1_Click);
			// 
			// menuItemDemosAnimation1Limits
			// 
			this.menuItemDemosAnimation1Limits.Name = "menuItemDemosAnimation1Limits";
			this.menuItemDemosAnimation1Limits.Size = new System.Drawing.Size(179, 22);
			this.menuItemDemosAnimation1Limits.Text = "Animation 1 -Limits";
			this.menuItemDemosAnimation1Limits.Click += new System.EventHandler(this.menuItemDemosAnimation1Limits_Click);
			// 
			// editor
			// 
			this.editor.BackColor = System.Drawing.Color.Black;
			this.editor.DepthCueing = true;
			this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editor.GraphicsQuality = Space3D.GraphicsQuality.Low;
			this.editor.AxisLength = 5.0;
			this.editor.Location = new System.Drawing.Point(0, 24);
			this.editor.Name = "editor";
			this.editor.ShowCoordinateSystem = true;
			this.editor.Size = new System.Drawing.Size(796, 671);
			this.editor.TabIndex = 4;
			this.editor.UseBackColorGradient = true;
			// 
			// FrmObjectViewer3D
			// 
			this.ClientSize = new System.Drawing.Size(1049, 695);
			this.Controls.Add(this.editor);
			this.Controls.Add(this.mainMenu);
			this.Controls.Add(this.splitterH);
			this.Controls.Add(this.panelObjects);
			this.Name = "FrmObjectViewer3D";
			this.Text = "Object Viewer 3D";
			this.panelObjects.ResumeLayout(false);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

	} //FrmObjectViewer3D
} //NamespaceSpace3D
