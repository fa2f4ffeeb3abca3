using UnityEngine;

namespace Core {
    // The movement of a robot, as its view and its weapons see it
    public interface IMovementController {
        Vector3 CurrSpeed { get; }

        void SetParachuteMode( bool enable );
    }
}
