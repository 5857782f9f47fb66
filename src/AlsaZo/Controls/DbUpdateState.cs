/*
 * Three stages of a database update, starting at NotYet (0).
 */
namespace AlsaZo.Controls
{
    public enum DbUpdateState
    {
        NotYet = 0,
        Downloaded = 1,
        Completed = 2
    }
}
