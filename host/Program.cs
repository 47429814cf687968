// The Unity player's part: loads the first scene and runs the frame loop on a script of commands.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
