/*
 * Keeps editable control points and flattens them in parsePoints into lineVectors, a dense
 * world-space polyline. indices gives where each control point's samples start, and pointLengths
 * holds cumulative arc lengths. Queries take a "phase", which is a control-point index plus a
 * fraction, so 1.25 lies a quarter of the way through segment 1. They map it to positions, sample
 * indices and distances, and getPhaseOf maps a position back to a phase. parsePoints must run
 * after points change and before any query, because every query reads those arrays. Point
 * positions are local and are offset by transform.position only, with no rotation or scale.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Line : MonoBehaviour {

	//Basic members
	public List<LinePoint> linePoints;
	public bool showLinesInLive;
	public float groundedDistance;
	
	//Generated from points
	public Vector3[] lineVectors;
	
	/// <summary>
	/// One entry per control point: indices[k] is the first lineVectors index of segment k, and the
	/// last entry is the total sample count.
	/// </summary>
	public int[] indices;
	
	//events
	[SerializeField]
	public List<LineEvent> lineEvents;
	public float Length;
	
	/// <summary>
	/// pointLengths[k] is the arc length from the first sample to the first sample of segment k;
	/// the entry count equals the control point count.
	/// </summary>
	public List<float> pointLengths;

	/// <summary>
	/// 1 curves a segment with three Catmull-Rom spans, 0 with one span drawn by forward
	/// differencing, and any other value adds no samples for curved segments.
	/// </summary>
	public int type = 1;
	/// <summary>
	/// Samples per unit length: a straight 3-unit segment at resolution 2 gets points at 0, 0.5 ...
	/// 2.5 plus its end, 7 in all.
	/// </summary>
	public float resolution = 2.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Serialized lists can arrive null on a new component, so they are created here before
	/// addEvent or addPoint use them.
	/// </summary>
	void OnEnable() {
		if(linePoints == null) {
			linePoints = new List<LinePoint>();
		}
		if(lineEvents == null) {
			lineEvents = new List<LineEvent>();
		}
		if(pointLengths == null) {
			pointLengths = new List<float>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void addEvent(LineEvent ev) {
		lineEvents.Add(ev);
	}
	
	/// <summary>
	/// Hermite form with tangents (value3-value1)/2 and (value4-value2)/2; t 0 returns value2 and t
	/// 1 returns value3, so each span runs between its middle two points.
	/// </summary>
	public static Vector3 CatmullRom(Vector3 value1, Vector3 value2, Vector3 value3, Vector3 value4, float t)
	{
		Vector3 vector;

		Vector3 vector1 = (value3 - value1)/2;
		Vector3 vector2 = (value4 - value2)/2;
		float squared = t*t;
		float cubed = squared *t;

		float part1 = 2.0f * cubed - 3.0f * squared + 1.0f;
		float part2 = -2.0f * cubed + 3.0f * squared;
		float part3 = cubed - 2.0f * squared + t;
		float part4 = cubed - squared;

		vector = value2 * part1 + vector1 * part3;
		vector+= value3 * part2 + vector2 * part4;
		return vector;
	}
	
	public Vector3[] interpolateSpline(int numSteps, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4) {
		if(type == 1) {
			// Returns numSteps+1 points from v2 to v3 inclusive; Mathf.Max keeps numSteps 0 from
			// dividing by zero and yields the single point v2.
			Vector3[] points = new Vector3[numSteps + 1];

			for(var p=0; p < numSteps + 1; p++ ) {
				points[p] = CatmullRom(v1, v2, v3, v4,  (float)p / Mathf.Max(numSteps, 1));
			}
			return points;
	   } else if(type == 0) {	   
			// Evaluates the cubic Bezier with end points v1 and v4 and controls v2 and v3. It
			// returns numSteps+2 points: v1, then numSteps steps of 1/(numSteps+1), then v4. With
			// numSteps 3, that means t of 0, 0.25, 0.5, 0.75 and 1.
			Vector3[] calculatedPath=new Vector3[numSteps + 2];

	        double x0 = v2.x - v1.x;
	        double y0 = v2.y - v2.x;
	        double z0 = v2.z - v2.z;
	        
	        double x1 = v3.x - v2.x;
	        double y1 = v3.y - v2.y;
	        double z1 = v3.z - v2.z;
	        
	        double x2 = v4.x - v3.x;
	        double y2 = v4.y - v3.y;
	        double z2 = v4.z - v3.z;
	       
			//Calculate forward difference talbes
	        double step = 1.0 / (numSteps+1);

	        double dt = step;
	        double dt2 = step*step;
			double dt3 = step*step*step;
	        
			//Constants to multiply by each interval
			double dt3x = 3.0 * dt;
			double dt2x3 = 3.0 * dt2;
			double dt2x6 = 6.0 * dt2;
			double dt3x6 = 6.0 * dt3;
			
			//Polynomial coefficients
			double quadX = v1.x - v2.x * 2.0 + v3.x;
			double quadY = v1.y - v2.y * 2.0 + v3.y;
			double quadZ = v1.z - v2.z * 2.0 + v3.z;
			
			double cubeX = (v2.x - v3.x) * 3.0 - v1.x + v4.x;
			double cubeY = (v2.y - v3.y) * 3.0 - v1.y + v4.y;
			double cubeZ = (v2.z - v3.z) * 3.0 - v1.z + v4.z;
			
			double xe = v1.x;
	        double ye = v1.y;
	        double ze = v1.z;
			
			// First, second and third forward differences of the cubic at t 0; adding each into
			// the one before advances the curve one step with additions only.
			double fwX = (v2.x - v1.x) * dt3x + quadX * dt2x3 + cubeX * dt3;
			double fwY = (v2.y - v1.y) * dt3x + quadY * dt2x3 + cubeY * dt3;
			double fwZ = (v2.z - v1.z) * dt3x + quadZ * dt2x3 + cubeZ * dt3;
			
			double bbX = quadX * dt2x6 + cubeX * dt3x6;
			double bbY = quadY * dt2x6 + cubeY * dt3x6;
			double bbZ = quadZ * dt2x6 + cubeZ * dt3x6;
			
			double aaX = cubeX * dt3x6;
			double aaY = cubeY * dt3x6;
			double aaZ = cubeZ * dt3x6;

			
			int i=numSteps;
			int j=1;
			calculatedPath[0] = v1; 
	        while (i > 0) {
	            xe+=fwX;
				ye+=fwY;
				ze+=fwZ;
				
				fwX+=bbX;
				fwY+=bbY;
				fwZ+=bbZ;
				
				bbX += aaX;
				bbY += aaY;
				bbZ += aaZ;
				
	            calculatedPath[j] = new Vector3((float)xe, (float)ye, (float)ze);
	            j++;
	            i--;
	        }
			
	        // j equals numSteps+1 here, the last slot.
	        calculatedPath[j] = v4;
			return calculatedPath;
		}else {
			return new Vector3[0];
		}
	}
	
	/// <summary>
	/// Keeps the handle's x and y but derives z from the end points: with start z 0 and end z 6,
	/// the z offset is 2 here and -2 in interpolateZ2, giving control depths 2 and 4.
	/// </summary>
	protected Vector3 interpolateZ1(Vector3 start, Vector3 end, Vector3 controlPoint) {
		return new Vector3(controlPoint.x, controlPoint.y, ((start.z+end.z)/3.0f) - start.z);
	}
	
	protected Vector3 interpolateZ2(Vector3 start, Vector3 end, Vector3 controlPoint) {
		return new Vector3(controlPoint.x, controlPoint.y, -(((start.z+end.z)/3.0f) - start.z));
	}
	
	/// <summary>
	/// The phase fraction is spread over the segment's sample range, not its length: with indices
	/// 0, 10, 30, phase 1.25 maps to sample 15. Phases past the last segment return the last
	/// control point.
	/// </summary>
	public Vector3 getPointAt(float phase) {
	    if(phase < 0 ) {
	        phase = 0;
	    }
		int linePhase = Mathf.FloorToInt(phase);
		if(phase < linePoints.Count-1 ){
		    int sub_index_min = indices[linePhase];
		    int sub_index_max = indices[linePhase+1];
			int length = sub_index_max - sub_index_min;
			float subPhase = sub_index_min + (length * (phase-linePhase));
			int subPhaseFloor = Mathf.FloorToInt(subPhase);
			// Guards the case where the mapped index is the last sample and has no successor.
			if(subPhaseFloor  < lineVectors.Length-1) {
				return lineVectors[subPhaseFloor] + (lineVectors[subPhaseFloor+1]-lineVectors[subPhaseFloor])*(subPhase-subPhaseFloor);
			}else {
				return lineVectors[lineVectors.Length-1];
			}
		}else {
			return linePoints[linePoints.Count-1].position + transform.position;
		}
	}
	
	/// <summary>
	/// Uses the same phase-to-sample mapping as getPointAt but returns the floored sample index, or
	/// the last index past the end.
	/// </summary>
	public int getIndexOfPhase(float phase) 
    {
        if (phase < 0)
        {
            phase = 0;
        }
        int linePhase = Mathf.FloorToInt(phase);
        if (phase < linePoints.Count - 1)
        {
            int sub_index_min = indices[linePhase];
            int sub_index_max = indices[linePhase + 1];
            int length = sub_index_max - sub_index_min;
            float subPhase = sub_index_min + (length * (phase - linePhase));
            int subPhaseFloor = Mathf.FloorToInt(subPhase);
            return subPhaseFloor;
        }
        else
        {
            return lineVectors.Length-1;
        }
    }

	/// <summary>
	/// Interpolates cumulative length linearly within a segment: with pointLengths 0, 4, 10, phase
	/// 1.5 gives 7. Negative phases give 0 and phases past the end give Length.
	/// </summary>
	public float getDistanceOfPhase(float phase) {
	    if(phase < 0) {
	        return 0;
	    }
	    int linePhase = Mathf.FloorToInt(phase);
	    if (linePhase >= linePoints.Count - 1)
	    {
	        return Length;
	    }
	    return pointLengths[linePhase] + (pointLengths[linePhase + 1] - pointLengths[linePhase])*(phase - linePhase);
	}
	

	/// <summary>
	/// Scans all samples for the nearest one and turns its index into a phase. It then refines the
	/// result by testing 100 evenly spaced points along the links on either side of that sample.
	/// Ties keep the earliest sample because the test is strict.
	/// </summary>
	public float getPhaseOf(Vector3 vec) {
		int nearestVector = -1;
		for(int i=0; i<lineVectors.Length; i++) {
			if(nearestVector == -1 || Vector3.Distance(vec, lineVectors[i]) < Vector3.Distance(vec, lineVectors[nearestVector])) {
				nearestVector = i;
			}
		}
		float phase = 0;
		int subIndex = 0;
		// Keeps the last segment whose sample range holds the nearest sample; subIndex stays 0 if
		// none does.
		for(int i=0; i<indices.Length-1; i++) {
			if(nearestVector >= indices[i] && nearestVector < indices[i+1]) {
				subIndex = i;
			}
		}
		if(subIndex == indices.Length) {
			return indices.Length;
		}
		int subIndexLength = (indices[subIndex+1] - indices[subIndex]);
		// Example: indices 0, 10, 30 and nearest sample 15 give segment 1 and phase 1 + 5/20 =
		// 1.25.
		phase = subIndex + ((float)(nearestVector - indices[subIndex])/subIndexLength);
		float ldist = 0;
		float rdist = 0;
		// At either end of the polyline the missing neighbour leaves that distance at 0, so the
		// search covers only one side; with both 0 the loop does not run.
		if(nearestVector > 0) {
			ldist= Vector3.Distance(lineVectors[nearestVector], lineVectors[nearestVector-1]);
		}
		if(nearestVector < lineVectors.Length-1) {
			rdist= Vector3.Distance(lineVectors[nearestVector], lineVectors[nearestVector+1]);
		}
		float nearestPhase = phase;
		Vector3 nearestVec = lineVectors[nearestVector];
		for(float insertDist=-ldist; insertDist<rdist; insertDist+=(ldist+rdist)/100.0f){
			Vector3 ivec = Vector3.zero;
			if(insertDist < 0) {
				ivec  = lineVectors[nearestVector-1] + (lineVectors[nearestVector]-lineVectors[nearestVector-1])*(-insertDist/ldist);
			}else if(insertDist > 0) {
				ivec  = lineVectors[nearestVector] + (lineVectors[nearestVector+1]-lineVectors[nearestVector])*(insertDist/rdist);
			}
			if(insertDist < 0 || insertDist > 0) {

				if(Vector3.Distance(ivec, vec) < Vector3.Distance(nearestVec, vec)) {
					nearestVec = ivec;
					if(insertDist < 0) {
						// The point lies at fraction f = -insertDist/ldist from the previous
						// sample toward the nearest, so the phase is one sample back plus f
						// samples. With 20 samples, phase 1.25 and f 0.25, that gives 1.2125.
						nearestPhase = phase-(1.0f/subIndexLength) - (insertDist/ldist)*(1.0f/subIndexLength);
					}if(insertDist > 0) {
						nearestPhase = phase+(insertDist/rdist)*(1.0f/subIndexLength);
					}
				}
			}
		}

		return nearestPhase;
	}
	
	/// <summary>
	/// Rebuilds indices, lineVectors, pointLengths and Length from linePoints and needs at least
	/// one point. A segment is curved only when the start point's bezierB and the end point's
	/// bezierA are both non-zero; otherwise it is sampled straight.
	/// </summary>
	public void parsePoints() {
		List<Vector3> wPoints = new List<Vector3>();
		indices = new int[linePoints.Count];
		for(int i = 0; i < linePoints.Count-1; i++) {
			indices[i] = wPoints.Count;
			// For type 1, the three spans run start point to first control, control to control,
			// and second control to end point. Each span's sample count comes from a length
			// estimate built from distances between its points. Spans share end points, so a few
			// samples repeat.
			if(linePoints[i].bezierB != Vector3.zero && linePoints[i+1].bezierA != Vector3.zero) {
				if(type == 1) {
					float d = Vector3.Distance(linePoints[i].position+linePoints[i].bezierA, linePoints[i].position)+
								Vector3.Distance(linePoints[i].position, linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB))+
								Vector3.Distance(linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB), 
									linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA))/6;
					Vector3[] centerPoints = interpolateSpline((int)(d * resolution),
										transform.position + linePoints[i].position+linePoints[i].bezierA, transform.position + linePoints[i].position, 
										transform.position + linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB), 
										transform.position + linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA));
					for(int k=0; k<centerPoints.Length; k++) {
						wPoints.Add(centerPoints[k]);
					}
					
					d = Vector3.Distance(linePoints[i].position, linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB))+
								Vector3.Distance(linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB), 
									linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA))+
													Vector3.Distance(linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA), linePoints[i+1].position)/6;
					centerPoints = interpolateSpline((int)(d * resolution),
										transform.position + linePoints[i].position, transform.position + linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB), 
										transform.position + linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA),
										transform.position + linePoints[i+1].position);
					for(int k=0; k<centerPoints.Length; k++) {
						wPoints.Add(centerPoints[k]);
					}

					d = Vector3.Distance(linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB), 
									linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA))+Vector3.Distance(linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA), linePoints[i+1].position)+
													Vector3.Distance(linePoints[i+1].position , linePoints[i+1].position + linePoints[i+1].bezierB)/6;
					centerPoints = interpolateSpline((int)(d * resolution),  transform.position + linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB), 
										transform.position + linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA), transform.position + linePoints[i+1].position, transform.position + linePoints[i+1].position + linePoints[i+1].bezierB);
					for(int k=0; k<centerPoints.Length; k++) {
						wPoints.Add(centerPoints[k]);
					}
				}else {
					// Single span from this point to the next, with the two derived controls; d is
					// the length of that control polygon, used to pick the step count.
					float d = (Vector3.Distance(linePoints[i].position, linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB))+
								Vector3.Distance(linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB), 
									linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA))+
													Vector3.Distance(linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA), linePoints[i+1].position));
					Vector3[] centerPoints = interpolateSpline((int)(d * resolution), transform.position + linePoints[i].position, transform.position + linePoints[i].position + interpolateZ1(linePoints[i].position, linePoints[i+1].position, linePoints[i].bezierB), 
										transform.position + linePoints[i+1].position + interpolateZ2(linePoints[i].position, linePoints[i+1].position, linePoints[i+1].bezierA),
			 							transform.position + linePoints[i+1].position);
					for(int k=0; k<centerPoints.Length; k++) {
						wPoints.Add(centerPoints[k]);
					}
				}
			}else {
				// If both points coincide, d is 0, the loop adds nothing, and only the end point
				// is added.
				float d = Vector3.Distance(linePoints[i].position, linePoints[i+1].position);
				float t = 0;
				while(t < d) {
					wPoints.Add(transform.position + linePoints[i].position + (linePoints[i+1].position-linePoints[i].position)/d*t);
					t+= 1.0f/resolution;
				}
				wPoints.Add(linePoints[i+1].position+transform.position);
			}
		}
		// Closes the final segment's range so indices[k+1] is valid for every segment k.
		indices[linePoints.Count-1] = wPoints.Count;
		Length = 0;
		int lastIndex = -1;
		pointLengths = new List<float>();
		pointLengths.Add(0);
		// The link from sample i to i+1 counts toward sample i's segment; each change of segment
		// opens a new entry, which then holds the running total.
		for(int i=0; i<wPoints.Count-1; i++) {
			if(getIndexOfVector(i) != lastIndex) {
				lastIndex = getIndexOfVector(i);
				pointLengths.Add(0);
			}
			float d = Vector3.Distance(wPoints[i], wPoints[i+1]);
			Length += d;
			pointLengths[lastIndex+1] = Length;
		}
		lineVectors = wPoints.ToArray();
		
	}
	
	/// <summary>
	/// Linear search returning the first event with that name, or null if none matches.
	/// </summary>
	public LineEvent GetEvent(string name) {
		for(int i=0; i<lineEvents.Count; i++) {
			if(lineEvents[i].name == name) {
				return lineEvents[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Finds the segment whose length range holds the distance, then walks that segment's sample
	/// links until one contains it and converts that position into a phase for getPointAt.
	/// Distances outside 0..Length, including negative ones, return the last sample.
	/// </summary>
	public Vector3 getPointAtDistance(float distance) {
		for(int i=0; i<pointLengths.Count-1; i++) {
			if(distance >= pointLengths[i] && distance < pointLengths[i+1]) {
				float pointDistance = pointLengths[i];
				for(int j=indices[i]; j<indices[i+1]-1; j++) {
					float vectorDistance = Vector3.Distance(lineVectors[j], lineVectors[j+1]);
					if(distance >= pointDistance && distance < pointDistance + vectorDistance) {
						return getPointAt(i + ((j + ((distance-pointDistance)/vectorDistance) - indices[i])/(indices[i+1] - indices[i])));
					}
					pointDistance += vectorDistance;
				}
				// Covers the stretch past the segment's last internal link by interpolating
				// linearly over the segment's length range.
				return getPointAt(i + ((distance - pointLengths[i]) / (pointLengths[i+1] - pointLengths[i])));
			}
		}
		return lineVectors[lineVectors.Length-1];
	}
	
	/// <summary>
	/// Returns the segment that contains a sample index; indices at or past the total count return
	/// indices.Length-1.
	/// </summary>
	public int getIndexOfVector(int index) {
		for(int i=0; i<indices.Length-1; i++) {
			if(index >= indices[i] && index < indices[i+1] ) {
				return i;
			}
		}
		return indices.Length-1;
	}
	
	/// <summary>
	/// New points have zero handles, so the segment to them is straight; parsePoints must run again
	/// before queries see the point.
	/// </summary>
	public void addPoint(Vector3 position, bool grounded) {
		LinePoint linePoint = new LinePoint();
		linePoint.position = position;
		linePoint.grounded = grounded;
		linePoints.Add(linePoint);
	}
}
