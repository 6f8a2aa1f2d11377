namespace Assets.BelnoFen.Scripts.Enums.Sounds
{
    /// <summary>
    /// A sound enum definition.
    ///
    /// The XML loader will get mapped here when initializing the list of different sound resources.
    /// Whenever the ResourceManager is requested to play or stop a certain sound, it will be searched using these entries.
    /// </summary>
    public enum SoundAction
    {
        // actions
        a_generic_move_01,

        a_generic_jump_01,

        a_generic_shoot_01,

        a_generic_hit_01,

        a_generic_fall,

        a_generic_explosion_01,

        // pickups
        d_food_pickup_01,

        d_gem_pickup_01,

        d_generic_pickup_01,

        d_crystal_break_01,

        // interaction
        d_generic_interaction_01,

        d_jump_pad_01,

        d_spikes,

        d_water_jump_01,

        d_fire
    }
}
