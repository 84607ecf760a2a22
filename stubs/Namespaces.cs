// Stand-in for outside namespaces that src/ imports but takes nothing from: the Spine runtime
// (Spine, Spine.Unity: SceneInteractive.cs), Define (CookingWindow.cs) and StringActionUtil
// (Guide_Rearing.cs). Declared empty so that their using directives resolve.
namespace Spine { }
namespace Spine.Unity { }
namespace Define { }
namespace StringActionUtil { }
