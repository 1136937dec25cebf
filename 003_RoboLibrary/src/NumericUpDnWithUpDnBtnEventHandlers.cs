/*
 * A NumericUpDown subclass that adds no members of its own.
 */
using System.Windows.Forms;

namespace RoboLibrary
{
    public class NumericUpDnWithUpDnBtnEventHandlers : NumericUpDown
    {
    }
}
