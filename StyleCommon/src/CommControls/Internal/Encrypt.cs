/*
 * Holds an internal class with a static flag and a static initialization entry point.
 */
namespace StyleCommon.CommControls.Internal {
  class Encrypt {
    static bool initialized = false;
    static internal void Initialize() {
    }
  }
}
