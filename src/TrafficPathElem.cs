/// <summary>
/// One road of a TrafficPath, driven from startEdge (-1 for its first edge) up to endEdge.
/// </summary>
public class TrafficPathElem
{
	public TrafficRoad tr;
	public int startEdge;
	public int endEdge;
}
