/*
 * Lists four effect quality levels, ordered from High to Fastest.
 */
namespace FxProNS {
	public enum EffectsQuality {
		High = 0,
		Normal = 1,
		Fast = 2,
		Fastest = 3
	}
}
