// The display scene manager, the GDI/user32 imports and the VGA structs are 003's own classes,
// compiled into this program as well; these names are the ones this program's code uses for them.
// The scene manager finds this program's AdjustHdr and Brightness through the Gaming_APP import.
global using Gaming_APP;
global using Gdi32dll = ScenaMax.GdiAPIs;
global using User32dll = ScenaMax.User32APIs;
global using SceneSelection = GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection;
global using RGBSelection = GamingCenter.ScenaMax.ScenaMaxManager.RGBSelection;
global using WMI_VGA = GamingCenter.CtrlEZSWAP.Resource.Helper.CheckVGAList.WMI_VGA;
global using NDA_GraphicsInfo = GamingCenter.CtrlEZSWAP.Resource.Helper.CheckVGAList.NDA_GraphicsInfo;
global using ADL_GraphicsInfo = GamingCenter.CtrlEZSWAP.Resource.Helper.CheckVGAList.ADL_GraphicsInfo;
