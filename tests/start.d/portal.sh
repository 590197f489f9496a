# The portal stand-in on 127.0.0.1:7413 (PORTAL_PORT), for the tests that run the portal jobs.
bash stubs/Portal/start.sh
