namespace Scene_2 {
	public class Scene_2_CoverMashaAnimController : Scene_1.Scene_1_CoverMashaAnimController {}
}
