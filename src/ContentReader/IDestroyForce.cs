/*
 * Declares one parameterless DestroyForce method that returns nothing and that every implementing
 * type must provide.
 */
namespace ContentReader {
    public interface IDestroyForce {
        void DestroyForce();
    }
}
