/*
 * Form with no behavior beyond building its designer-generated controls.
 */
using System.Windows.Forms;

namespace CysaTro
{
    public partial class liste : Form
    {
        public liste()
        {
            InitializeComponent();
        }
    }
}
