namespace Triggers
{
    // What a Trigger's container holds to be told when the trigger is entered.
    public interface ITrigerable
    {
        void TriggerMe(Trigger trigger);
    }
}
