/*
 * Holds one long in a mutable reference type whose Value can be read and replaced.
 */
namespace ContentReader {
public sealed class Long
{
    private long value;
 
    public Long(long value) 
    {
        this.value = value;
    }
 
    public long Value 
    {
        get 
        {
            return value;
        }
		set 
        {
            this.value = value;
        }
    }
}
}
