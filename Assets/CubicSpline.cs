using UnityEngine;

public class CubicSpline
{
	/// <summary>
	/// a spline with useful methods,
	/// </summary>
	public class Spline{
		public CubicSpline.Cubic[] Points;
		public float[] distances;
		public int CurrentStep;
		public bool Valid;
		public bool[] recalculated;

		private int _n;
		private Vector3[] _v;


		/// <summary>
		/// creates an instance of the class, <see cref="CubicSpline.Spline"/>.
		/// </summary>
		/// <param name="n">Amount of spline points</param>
		/// <param name="v">An array with all points</param>
		public Spline(int n, Vector3[] v)
		{
			_n=n;
			_v=v;
			recalculated = new bool[v.Length];
			for(int i = 0;i<recalculated.Length;i++){
				recalculated[i] = false;
			}

			if(_v.Length >1){
				distances = new float[_v.Length-1];
			}
			Valid = true;
			ReCalculatePath(1);

			CurrentStep = 0;
		}

		/// <summary>
		/// checks whether pos is recalculated and calculates the path if not
		/// </summary>
		/// <param name="pos">Position.</param>
		public void ReCalculatePartOfPath(int pos){
			if(recalculated[pos])
				return;
			if(_v.Length <= pos+1)
				return;

			// Copies the next point over this one, making that segment zero length; the flag
			// limits this to once per index.
			_v[pos] = _v[pos+1];

			recalculated[pos] = true;

			ReCalculatePath(1);
		}

		/// <summary>
		/// Calculates the path
		/// </summary>
		/// <param name="fromPos">the Step, the calculation should start</param>
		void ReCalculatePath(int fromPos){

			// Fewer than two points give no segment; Points stays as before.
			if (_n <= 1)
			{
				//Too short
				Valid = false;
				return;
			} else
			{
				for (int i = fromPos; i < _v.Length; i++)
				{
					distances[i-1] = (_v[i] - _v[i-1]).magnitude;
				}
				Points = CubicSpline.Calculate(_n, _v);
			}

		}

		/// <summary>
		/// calculates a point on the spline <see cref="CubicSpline.Cubic"/>
		/// </summary>
		/// <param name="distance">The distance the point should have from the first point.</param>
		/// <returns>Returns a <see cref="UnityEngine.Vector3"/>.</returns>
		public Vector3 PointOnSpline(float distance)
		{
			// Stateful: the argument is subtracted from the current segment's remaining length, so
			// pass the step travelled, not a total distance.
			distances[CurrentStep]-=distance;
			float remainder = distances[CurrentStep];
			
			// Curve parameter is one minus the remaining length, clamped to [0,1]; remaining 0.3
			// gives 0.7, remaining 5 gives 0.
			remainder = Mathf.Max(Mathf.Min(1,1-remainder),0);
			
			return Points[CurrentStep].GetPointOnSpline(remainder);
		}
	}

	/// <summary>
	/// The class which manages and calculates the spline curve
	/// </summary>
	public class Cubic{
		private Vector3 a, b, c, d;
		private float dist;
		
		public Cubic(Vector3 a, Vector3 b, Vector3 c, Vector3 d){
			
			this.a=a;
			this.b=b;
			this.c=c;
			this.d=d;
			dist = Vector3.Distance(a,b);
			dist+= Vector3.Distance(b,c);
			dist+= Vector3.Distance(c,d);
		}
		
		public float SimpleDistance(){
			return dist;
		}
		
		/// <summary>
		/// Calculates the point.
		/// </summary>
		/// <returns>GetPointOnSpline</returns>
		/// <param name="s">Parameter</param>
		public Vector3 GetPointOnSpline(float s){
			// Horner form of a + b s + c s² + d s³.
			return (((d*s +c)*s +b)*s +a);
		}
	}

	/// <summary>
	/// Calculate the specified n and v.
	/// </summary>
	/// <param name="n">Amount of spline Points</param>
	/// <param name="v">An array with all Points.</param>
	public static CubicSpline.Cubic[] Calculate(int n, Vector3[] v){
		// Arrays hold n+1 entries, so v needs at least n+1 points.
		Vector3[] values = new Vector3[n+1];//m
		Vector3[] f = new Vector3[n+1];//r
		Vector3[] d = new Vector3[n+1];//n
		
		//Speicherplatz für das Zwischenegebnis
		// Start:
		values[0] = Vector3.zero;
		values[0].x = 1.0f/2;
		values[0].y = 1.0f/2;
		values[0].z = 1.0f/2;
		
		//Mitte:
		for(int i=1; i<n; i++){
			// Forward elimination of a tridiagonal system with diagonal 2, 4…4, 2 and
			// off-diagonals 1; each value is a pivot reciprocal.
			values[i].x = 1.0f /(4.0f - values[i-1].x);
			values[i].y = 1.0f /(4.0f - values[i-1].y);
			values[i].z = 1.0f /(4.0f - values[i-1].z);
		}
		
		//Ende:
		values[n].x = 1.0f /(2.0f - values[n-1].x);
		values[n].y = 1.0f /(2.0f - values[n-1].y);
		values[n].z = 1.0f /(2.0f - values[n-1].z);

		// -------------------------------------------------
		// 4T * X = F zu lösen wobei X = v
		f[0].x = 3 * ((v[1]-v[0]).x) * values[0].x;
		f[0].y = 3 * ((v[1]-v[0]).y) * values[0].y;
		f[0].z = 3 * ((v[1]-v[0]).z) * values[0].z;
		
		//Mitte:
		for(int i=1; i<n; i++){
			f[i].x = (3 * (v[i+1]- v[i-1]) - f[i-1]).x * values[i].x;
			f[i].y = (3 * (v[i+1]- v[i-1]) - f[i-1]).y * values[i].y;
			f[i].z = (3 * (v[i+1]- v[i-1]) - f[i-1]).z * values[i].z;
		}
		
		//Ende:
		f[n].x = (3 * (v[n]-v[n-1]) - f[n-1]).x * values[n].x;
		f[n].y = (3 * (v[n]-v[n-1]) - f[n-1]).y * values[n].y;
		f[n].z = (3 * (v[n]-v[n-1]) - f[n-1]).z * values[n].z;
		
		// -------------------------------------------------
		d[n] = f[n];
		
		// Back substitution; d holds the solved tangent at each point.
		for(int i=n-1; i>=0; i--){
			d[i].x = f[i].x - values[i].x * d[i+1].x;
			d[i].y = f[i].y - values[i].y * d[i+1].y;
			d[i].z = f[i].z - values[i].z * d[i+1].z;
		}
		
		//berechne Kurvenbezogene Pukte!
		Cubic[] r = new Cubic[n];
		for(int i=0; i<n; i++){
			// Chosen so segment i runs from v[i] at s=0 to v[i+1] at s=1, with tangents d[i] and
			// d[i+1].
			r[i] = new Cubic(v[i], 
			                 d[i],
			                 3*(v[i+1]-v[i]) -2*d[i] -d[i+1],
			                 2*(v[i]-v[i+1])+ d[i] + d[i+1] );
		}
		return r;
		
		
	}
}
