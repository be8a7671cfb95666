/// <summary>
/// A signal sent down an AI tree; wakeup wakes the nodes it reaches.
/// </summary>
public class AISignal {
	public bool wakeup;

	public static AISignal getInstance() {
		return new AISignal();
	}
}
