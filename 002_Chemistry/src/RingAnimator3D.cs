/*
 * Plays a precomputed list of ring torsion sets back as an animation of a five- or six-membered
 * ring molecule. Each tick of a Windows Forms timer takes the next point of the conformation
 * function and writes its X and Y, plus Z for six-membered rings, as the first torsions. It then
 * rebuilds the Cartesian coordinates and raises NextConformation so a listener can redraw. Start
 * and Stop only switch the timer, so the playback position survives a pause.
 */
using System;
using System.Windows.Forms;

namespace Chemistry
{
    public class RingAnimator3D
    {
        private Molecule ringScaffold = null;

        private Space3D.Function3D conformations = new Space3D.Function3D();

        private int conformationIndex = 0;

        private bool endless = false;

        public bool Endless
        {
            get { return endless; }
            set { endless = value; }
        }

        private Timer animationTimer = new Timer();

        public event EventHandler<EventArgs> NextConformation = null;

        public RingAnimator3D(Molecule ringScaffold, Space3D.Function3D conformations)
        {
            if (ringScaffold == null)
                throw new ArgumentNullException("ringScaffold");

            if (conformations == null)
                throw new ArgumentNullException("conformations");

            if (ringScaffold.CountAtoms < 5 || ringScaffold.CountAtoms > 6) 
                throw new ArgumentException("RingAnimator3D can only process rings of size 5 and 6", "ringScaffold");

            this.ringScaffold = ringScaffold;
            this.conformations = conformations;

            animationTimer.Tick += new EventHandler(AnimationTimer_Tick);
            // 25 ms between ticks gives at most about 40 conformations per second.
            animationTimer.Interval = 25;
        }

        private void AnimationTimer_Tick(object sender, EventArgs e)
        {
            if (endless)
            {
                // With Endless set, an exhausted position wraps to the first point on this same
                // tick. Without it, later ticks do nothing while the timer keeps running.
                if (conformationIndex >= conformations.CountPoints)
                    conformationIndex = 0;
            }

            if (conformationIndex < conformations.CountPoints)
            {
                Space3D.Point3D p = conformations.GetPoint(conformationIndex++);
                // Each torsion is set with the last argument false, and InternalToCartesian is
                // called once after all of them.
                ringScaffold.SetValueBondTorsion(0, p.X, false);
                ringScaffold.SetValueBondTorsion(1, p.Y, false);
                if (ringScaffold.CountAtoms == 6)
                    ringScaffold.SetValueBondTorsion(2, p.Z, false);
                ringScaffold.InternalToCartesian();

                if (NextConformation != null) // fire event
                    NextConformation(this, new EventArgs());
            }
        }

        public void Start()
        {
            animationTimer.Start();
        }

        public void Stop()
        {
            animationTimer.Stop();
        }
    }
}
