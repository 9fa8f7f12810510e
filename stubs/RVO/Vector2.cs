// Stand-in for RVO2 (RVO2-CS): its Vector2, the only type the scripts use
namespace RVO {
	public struct Vector2 {
		internal float x_;
		internal float y_;

		public Vector2(float x, float y) {
			x_ = x;
			y_ = y;
		}

		public float x() { return x_; }

		public float y() { return y_; }
	}
}
