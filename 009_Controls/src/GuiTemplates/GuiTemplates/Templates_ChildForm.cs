using System.Windows.Forms; 

using Belmebex.GlobalUtil; 

namespace Belmebex.GuiTemplates
{
	//======================================================================================================================
	//             ----------   enum ChildFormTemplateDrawStyle -----------------
	//   
	//   Egaal      = grey background color, painting done in parent form, splitter set panel1
	//   DemoMap    = blue background color, no painting administration done in parent form  

	public enum ChildFormTemplateDrawStyle
    {
        None,
        Egaal,
        DemoMap
    };

}
