/*
 * Names three mission states; Pending is the default value 0 of any unset State.
 */
namespace MissionSystem {
    public enum State {
        Pending,
        Active,
        Completed
    }
}
